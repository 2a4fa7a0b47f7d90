/*
 * Sets up a fill-in-the-blank board: shuffles which missing word each pin carries, writes each
 * sentence onto the board and tells slot i to expect id i. A pin carrying missingWord[i] gets id
 * i, so it is correct only in slot i. BoardPinController calls CheckWordsPlaced after each
 * release. Evaluate locks all pins, counts correct ones and reports to ExZoomIn. Reset sends pins
 * back and is offered at most twice. ExecuteInEditMode makes these handlers run in the editor as
 * well.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GameControllerDND : MonoBehaviour {

	public int attempts = 2;
	[TextArea]
	public string[] sentences;
	public string[] missingWord;
	public Transform boardPins;
	public Transform board;
	public Transform slots;
	public Button evalButton;
	public Button resetButton;
	/// <summary>
	/// Number of pins, which is the top score; Reset compares the count of correct pins against it.
	/// </summary>
	private int wordsTotal;
	/// <summary>
	/// Summed by Evaluate and cleared at the end of Reset.
	/// </summary>
	private int wordsCorrect;
	private int RestartTimes = 0;


	void OnDisable()
	{
		resetButton.GetComponent<Button> ().onClick.RemoveListener (Reset);
		evalButton.GetComponent<Button> ().onClick.RemoveListener (Evaluate);
		resetButton.GetComponent<Button>().interactable = false;
		evalButton.GetComponent<Button>().interactable = false;
	}

	void OnEnable()
	{
		resetButton.GetComponent<Button> ().onClick.AddListener (Reset);
		evalButton.GetComponent<Button> ().onClick.AddListener (Evaluate);
	}

	// Use this for initialization
	void Start () {

		// Pins, board lines and slots are indexed up to sentences.Length, so each needs at least
		// that many children.
		wordsTotal = boardPins.childCount;
		wordsCorrect = 0;

		Random.InitState (System.DateTime.Now.Millisecond);
		int[] idx = new int[sentences.Length];
		for(int i = 0; i < idx.Length; i++)
		{
			idx [i] = i;
		}
		for (int i = 0; i < idx.Length*2; i++) 
		{
			// With 4 sentences Range(0, 3.999) floors to indexes 0 through 3.
			int aux1 = (int)(Random.Range (0f, sentences.Length - 0.001f));
			int aux2 = (int)(Random.Range (0f, sentences.Length - 0.001f));
			if (aux1 != aux2) {
				idx [aux1] = idx [aux1] + idx [aux2];
				idx [aux2] = idx [aux1] - idx [aux2];
				idx [aux1] = idx [aux1] - idx [aux2];
			}
		}
		int pos = 0;
		foreach (int i in idx) {
			boardPins.GetChild(pos).GetChild(0).GetChild(0).GetComponent<Text>().text = missingWord[i];
			// The pin's id is the sentence index i, not its position.
			boardPins.GetChild (pos).GetComponent<BoardPinController> ().SetId (i);
			board.GetChild (0).GetChild(i).GetComponent<Text>().text = sentences[i];
			slots.GetChild (i).GetComponent<Slot> ().SetCorrectId (i);
			pos++;
		}
		GetComponentInParent<ExZoomIn> ().ExTotal = wordsTotal;
	}

	public void CheckWordsPlaced()
	{
		bool allSlotsInUse = true;
		foreach (Transform pin in boardPins) {
			if (pin.GetComponent<BoardPinController> ().GetLastUsed () == null)
				allSlotsInUse = false;
		}
		// Enabled only while every pin holds a slot.
		evalButton.interactable = allSlotsInUse;

	}

	public void Evaluate()
	{
		AudioClipManager.MyVars.PlayASound (AudioClipManager.MyVars.UIclick_);
		bool allCorrect = true;
		for (int i = 0; i < boardPins.childCount; i++) 
		{
			bool aux = boardPins.GetChild (i).GetComponent<BoardPinController>().EvaluateTile();
			if (aux)
				wordsCorrect += 1;
			// Locking every pin, wrong ones too, blocks dragging until Reset unlocks the wrong
			// ones.
			boardPins.GetChild (i).GetComponent<BoardPinController> ().SetLocked (true);
			allCorrect &= aux;
		}
		evalButton.interactable = false;
		// Offered after the first and second evaluation only; RestartTimes counts resets.
		if (RestartTimes < 2) {
			resetButton.interactable = true;
		}
		GetComponentInParent<ExZoomIn> ().ExScore = wordsCorrect;
		GetComponentInParent<ExZoomIn> ().ZoomOut_ ();

	}

	public void Reset()
	{
		AudioClipManager.MyVars.PlayASound (AudioClipManager.MyVars.UIclick_);
		resetButton.interactable = false;
		RestartTimes++;
		if (wordsCorrect == wordsTotal) {
			foreach (Transform pin in boardPins) {
				BoardPinController pinController = pin.GetComponent<BoardPinController> ();
				if (!pinController.IsInStartPosition ()){
					pinController.Reset ();
				}
			}
		} else {
			foreach (Transform pin in boardPins) {
				BoardPinController pinController = pin.GetComponent<BoardPinController> ();
				// EvaluateTile runs again here to find the wrong pins; BoardPinController.Reset
				// then unlocks them and sends them home.
				if (!pinController.IsInStartPosition () && !pinController.EvaluateTile()){
					pinController.Reset ();
				}
			}	
		}
		wordsCorrect = 0;
		GetComponentInParent<ExZoomIn> ().ZoomInByRestart ();
	}
}
