/*
 * Sets up a matching exercise: shuffles the words, writes one word onto each slot and one image
 * onto each card, and gives a card and the slot showing its word the same id. Update keeps the
 * evaluate button enabled only when every card has a slot and no reset is pending. Evaluate scores
 * the cards through CardController, reports to ExZoomIn and offers a reset at most twice. Reset
 * returns only misplaced cards after a wrong answer, or every card after a fully correct one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random=UnityEngine.Random;

public class GameController : MonoBehaviour
{

	public string[] words;
	public Texture[] images;
	public Transform slots;
	public Transform cards;
	public Button evalButton;
	public Button resetButton;
	bool correct;
	/// <summary>
	/// Cleared when an evaluation comes after two resets, which stops Update from enabling the
	/// evaluate button again.
	/// </summary>
	private bool CanPlay = true;
	private int RestartTimes = 0;
	private int Exscore = 0;	//this variable is for adding compatibility with another exercises


	void OnDisable()
	{
		// OnEnable adds these listeners each time, so removing them here keeps one of each.
		resetButton.GetComponent<Button> ().onClick.RemoveListener (Reset);
		evalButton.GetComponent<Button> ().onClick.RemoveListener (Evaluate);
		resetButton.GetComponent<Button>().interactable = false;
	}

	void OnEnable()
	{
		resetButton.GetComponent<Button> ().onClick.AddListener (Reset);
		evalButton.GetComponent<Button> ().onClick.AddListener (Evaluate);
	}

	void Start()
	{


		// Seeds with the millisecond part of the clock, 0 to 999.
		Random.InitState (System.DateTime.Now.Millisecond);
		int[] idx = new int[words.Length];
		for(int i = 0; i < idx.Length; i++)
		{
			idx [i] = i;
		}
		for (int i = 0; i < idx.Length*2; i++) 
		{
			// Maps to a whole index: with 4 words Range(0, 3.999) floors to 0 through 3.
			int aux1 = (int)(Random.Range (0f, words.Length - 0.001f));
			int aux2 = (int)(Random.Range (0f, words.Length - 0.001f));
			if (aux1 != aux2) {
				// Swap by addition and subtraction: 2 and 5 become 7, then 2, then 5.
				idx [aux1] = idx [aux1] + idx [aux2];
				idx [aux2] = idx [aux1] - idx [aux2];
				idx [aux1] = idx [aux1] - idx [aux2];
			}
		}
		int pos = 0;
		foreach (int i in idx) {
			// Slot pos shows word i and expects id pos; card i gets image i and id pos, so it
			// matches that slot.
			slots.GetChild(pos).GetChild(1).GetChild(0).GetComponent<Text>().text = words[i];
			slots.GetChild (pos).GetComponent<Slot> ().SetCorrectId (pos);
			cards.GetChild (i).GetChild(0).GetComponent<Renderer>().material.mainTexture = images[i];
			cards.GetChild (i).GetComponent<CardController> ().SetId (pos);
			pos++;
		}
		GetComponentInParent<ExZoomIn> ().ExTotal = words.Length;
	}

	void Update()
	{
		if (resetButton.interactable == false && CanPlay == true) {
			CheckForEvalEnable ();
		}
	}

	public void CheckForEvalEnable()
	{
		foreach (Transform card in cards) {
			if (card.GetComponent<CardController>().GetLastUsed() == null)
				{
					evalButton.interactable = false;
					return;
				}
		}
		print("checked");
		evalButton.interactable = true;
	}

	public void Evaluate()
	{
		AudioClipManager.MyVars.PlayASound (AudioClipManager.MyVars.UIclick_);
		correct = true;
		for(int i=0; i<cards.childCount; i++)
		{
			bool cardCorrect = cards.GetChild (i).GetComponent<CardController> ().EvaluateCard ();
			if (cardCorrect) {
				// Zeroed in Reset, so it counts the correct cards of the latest evaluation.
				Exscore += 1;
			}
			// Stays true only if every card is correct; Reset reads it.
			correct &= cardCorrect;
		}
		
		GetComponentInParent<ExZoomIn> ().ExScore = Exscore;
		evalButton.interactable = false;
		GetComponentInParent<ExZoomIn> ().ZoomOut_ ();
		if (RestartTimes < 2) {
			resetButton.interactable = true;
		} else {
			CanPlay = false;
		}

	}

	public void Reset()
	{
		AudioClipManager.MyVars.PlayASound (AudioClipManager.MyVars.UIclick_);
		resetButton.interactable = false;
		Exscore = 0;	//this variable is for adding compatibility with another exercises
		GetComponentInParent<ExZoomIn> ().ZoomInByRestart ();
		RestartTimes++;
		if (!correct) {
			foreach (Transform card in cards) {
				CardController cardController = card.GetComponent<CardController> ();
				// After a wrong result, cards left correct stay in place; only misplaced ones are
				// sent back and unlocked.
				if (!cardController.IsInStartPosition () && !cardController.GetIsCorrect ()) {
					cardController.Reset ();
					cardController.SetLocked (false);
				}
			}
		} else {
			foreach (Transform card in cards) {
				card.GetComponent<CardController> ().Reset ();
			}
		}
	}
}
