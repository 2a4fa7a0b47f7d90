/*
 * Runs a sort-into-categories exercise with movable tiles. Start shuffles the word list, labels
 * each tile and gives it its word's category. While Reset is locked, Update keeps Evaluate enabled
 * only when every active tile has been placed. Evaluate marks each tile right or wrong, scores and
 * zooms out, then offers Reset at most twice. Reset returns only misplaced tiles, or every moved
 * tile after a fully correct round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

public class GameControllerTiles : MonoBehaviour
{
    public string[] words;
    public int[] categories;
    public Transform tiles;

    public Text resultsText;
    public GameObject[] slots;
    public GameObject diamond;

    public GameObject evalBtn;
    public GameObject resetBtn;

    public ExZoomIn exZoom;


    private bool mistake;
    int totalTiles;
    int correctTiles;
    bool endState;
    int RestartTimes = 0;
    bool CanPlay = true;
    
    void OnDisable()
    {
        resetBtn.GetComponent<Button>().onClick.RemoveListener(Reset);
        evalBtn.GetComponent<Button>().onClick.RemoveListener(Evaluate);
        resetBtn.GetComponent<Button>().interactable = false;
    }

    void OnEnable()
    {
        resetBtn.GetComponent<Button>().onClick.AddListener(Reset);
        evalBtn.GetComponent<Button>().onClick.AddListener(Evaluate);
        
    }
    
    void Start()
    {

        correctTiles = 0;
        totalTiles = tiles.childCount;
        endState = false;
        mistake = false;
        // Seeds Unity's random generator from the current millisecond, so the shuffle differs
        // between runs.
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond); 

        int[] transpose = new int[words.Length];
        for (int i = 0; i < transpose.Length; i++)
        {
            transpose[i] = i;
        }

        int a, b;
        // Makes 2n random pair swaps; equal indices are skipped because the add-subtract swap
        // would zero the entry.
        for (int i = 0; i < transpose.Length * 2; i++)
        {
            a = (int)UnityEngine.Random.Range(0, words.Length - 0.001f); //the max is lowered by 0.001 so the cast never reaches words.Length
            b = (int)UnityEngine.Random.Range(0, words.Length - 0.001f);
             if (a != b)
            {
                transpose[a] = transpose[a] + transpose[b];
                transpose[b] = transpose[a] - transpose[b];
                transpose[a] = transpose[a] - transpose[b];
            }
        }

        int j = 0;
        // Tile j gets word transpose[j] and that word's category, so words and categories must
        // line up and tiles needs at least as many children as words.
        foreach (var i in transpose)
        {
            tiles.GetChild(j).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = words[i];
            tiles.GetChild(j).GetComponent<TileController>().SetId(categories[i]);
            j++;
        }

        GetComponentInParent<ExZoomIn>().ExTotal = words.Length;
    }
   
    void Update()
    {
        // Evaluate stays locked while a reset is available and after the last check; otherwise it
        // is rechecked every frame.
        if(!resetBtn.GetComponent<Button>().interactable && CanPlay)
        CheckForEvalEnable();

    }

    /// <summary>
    /// Every tile shows icon child 1; child 2 marks a correct tile and child 3 a wrong one.
    /// </summary>
    public void Evaluate()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);

        bool areAllCorrect = true;
        correctTiles = 0;
        foreach (Transform tile in tiles)
        {
            bool correct = tile.GetComponent<TileController>().EvaluateTile();
            // correctTiles counts the tiles correct in this evaluation only.
            if (correct)
                correctTiles++;
            areAllCorrect &= correct;
            tile.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
            tile.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(correct);
            tile.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(!correct);
        }

        exZoom.ExScore = correctTiles;

        if (areAllCorrect)//end game
        {
            endState = true;
        }
        else
            mistake = true;


        //max zoom
        GetComponentInParent<ExZoomIn>().ZoomOut_();

        evalBtn.GetComponent<Button>().interactable = false;
        // Reset is offered at most twice; after the last check CanPlay stops the polling for good.
        if(RestartTimes<2)
            resetBtn.GetComponent<Button>().interactable = true;
        else
            CanPlay = false;

        print("evaluate");
    }

    public void Reset()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);

        correctTiles = 0;
        RestartTimes++;

        // After a mistake, only tiles that moved and are not in a correct slot return and lose
        // their icons, so correct tiles stay placed. After a fully correct round, every moved tile
        // returns and its icons are cleared.
        if (!endState)
        {
            foreach (Transform child in tiles)
            {
                TileController t = child.GetComponent<TileController>();
                if ((!t.IsInStartPosition()) && (!t.GetIsInCorrectSlot()))//not reset correct tiles
                {

                    t.Reset();
                    child.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(false);
                    child.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);


                }
            }
            
        }
        else
        {
            endState = false;
            foreach (Transform child in tiles)
            {
                
                TileController t = child.GetComponent<TileController>();
                if (!t.IsInStartPosition())
                {
                    child.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(false);
                    child.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
                    t.Reset();

                    
                }
            }
        }
        GetComponentInParent<ExZoomIn>().ZoomInByRestart();



        // Locking Reset lets Update resume polling for Evaluate.
        resetBtn.GetComponent<Button>().interactable = false;


    }


    /// <summary>
    /// The first active tile with no last-used slot disables Evaluate and stops the check; Evaluate
    /// is enabled only when every active tile has been placed.
    /// </summary>
    public void CheckForEvalEnable()
    {
        foreach (Transform tile in tiles)
        {
            TileController t = tile.GetComponent<TileController>();


            if (t.GetLastUsed() == null && tile.gameObject.activeSelf == true)//there is an unused slot active, exlude inactive slots
            {
                evalBtn.GetComponent<Button>().interactable = false;
                return;
            }
            print(t.GetLastUsed());
        }
        evalBtn.GetComponent<Button>().interactable = true;
    }

    IEnumerator ResetFinished()
    {
        slots[0].GetComponent<Animator>().Play(0, -1, 0);
        slots[1].GetComponent<Animator>().Play(0, -1, 0);
        slots[2].GetComponent<Animator>().Play(0, -1, 0);
        diamond.GetComponent<Animator>().Play(0, -1, 0);
        yield return null;
        slots[0].GetComponent<Animator>().enabled = false;
        slots[1].GetComponent<Animator>().enabled = false;
        slots[2].GetComponent<Animator>().enabled = false;
        diamond.GetComponent<Animator>().enabled = false;
        foreach (Transform child in tiles)
        {
            TileController t = child.GetComponent<TileController>();
            if (!t.IsInStartPosition())//return tiles to initial position
            {

                t.Reset();


            }
        }

    }

    IEnumerator EndGameAnim()
    {
        endState = true;
        slots[0].GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        slots[1].GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        slots[2].GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        diamond.GetComponent<Animator>().enabled = true;
    }


}
