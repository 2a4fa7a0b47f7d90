/*
 * Runs a round where each child of carts is a group of three word carts and the player shoots the
 * correct one. Start gives each group a shuffled triad and per-slot reset positions. NextCartGroup
 * opens the doors, animates every cart and advances currentGroup through 1 to 6. Hits arrive
 * through IncrementSolved and AddIncorrectGroup; when every group is answered, WaitBeforeClose
 * ends the round. Restart reshuffles wrong groups, or all of them after a perfect round, and
 * slides the carts back to the first reshuffled group. SetReadyState keeps the gun off while carts
 * move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// triad holds one group's words; Crate and CartBody treat index 0 as the correct answer.
/// </summary>
[System.Serializable]
public class WordSet
{
    public string[] triad;
}

public class GameControllerShoot : MonoBehaviour
{
    /// <summary>
    /// Indexed by currentGroup - 1, so entry 0 is the category of group 1.
    /// </summary>
    public List<string> categoriesList = new List<string>();
    public Transform carts;
    public GameObject restartBox;

    public Gun gun;
    public Animator doors;
    public LineRenderer traj;

    public Text solvedText;

    public GameObject score;
    public GameObject currentUI;

    public Button[] wordSelectors;

    public WordSet[] words;

    public Text category;

    int currentGroup;
    int groupCount;
    int solved;
    int correctSolved;

    List<Transform> cartGroupsIncorrect;

    /// <summary>
    /// Holds full positions of group 2's carts, used as the wrap target for the same slot in every
    /// group.
    /// </summary>
    Vector3[] cartResetPositionsX;

    /// <summary>
    /// Counts Restart calls; WaitBeforeClose offers the restart button only while it is below 2.
    /// </summary>
    int RestartTimes;

    private void OnDisable()
    {
        // Removing here pairs with OnEnable, so repeated enable cycles do not stack Restart
        // handlers.
        restartBox.GetComponent<Button>().onClick.RemoveListener(Restart);
        restartBox.GetComponent<Button>().interactable = false;
        restartBox.GetComponent<Button>().interactable = false;
    }

    private void OnEnable()
    {
        restartBox.GetComponent<Button>().onClick.AddListener(Restart);
    }

    void Start()
    {
        cartGroupsIncorrect = new List<Transform>();

        solved = 0;
        correctSolved = 0;
        cartResetPositionsX = new Vector3[carts.GetChild(2).childCount];

        for(int i = 0; i < cartResetPositionsX.Length; i++)
        {
            cartResetPositionsX[i] = carts.GetChild(2).GetChild(i).position;
        }

        // A permutation 0..n-1, sized from group 0 and reshuffled for each group.
        int[] indxs = new int[carts.GetChild(0).childCount];

        for(int i = 0; i < indxs.Length; i++)
        {
            indxs[i] = i;
        }

        groupCount = carts.childCount;
        int wordIndex = 0;
        int cartIndex = 0;
        foreach(Transform o in carts)
        {
            // Example: indxs {2,0,1} gives the first cart triad[2] with id 2 and the second
            // triad[0] with id 0, the correct cart.
            ShuffleArray(ref indxs);
            foreach(Transform c in o)
            {
                Cart cs = c.GetComponent<Cart>();
                cs.label.text = words[wordIndex].triad[indxs[cartIndex]];
                cs.resetPos = cartResetPositionsX[cartIndex];
                cs.id = indxs[cartIndex];
                cartIndex++;
            }
            cartIndex = 0;
            wordIndex++;
        }

        // Starts at 0 so the NextCartGroup call below moves it to 1.
        currentGroup = 0;

        NextCartGroup();
        UpdateSolvedText();
    }

    public void NextCartGroup()
    {
        // The first call only enables the door animator; later calls open the doors, which close
        // after two seconds or when a cart resets.
        if (!doors.enabled)
        {
            doors.enabled = true;
        }
        else
        {
            doors.SetBool("open", true);
        }

        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.MineCarts_Nextbutton);

        StartCoroutine(CloseDoorsInSeconds(2f));
        // Turns the gun off until Cart.ResetCart turns it back on after the slide.
        SetReadyState(false);
        foreach (Transform o in carts)
        {
            foreach (Transform c in o)
            {
                c.GetComponent<Cart>().EnableAnim();
            }
        }
        // Cycles 1..6: 6 becomes 1 and 3 becomes 4.
        currentGroup = (currentGroup % 6) + 1;

        UpdateCurrentIndex();
    }

    public void SetReadyState(bool state)
    {
        gun.ChangeCanShoot(state);
        traj.enabled = state;

        foreach (Button b in wordSelectors)
        {
            b.interactable = state;
        }
    }

    void ShuffleArray(ref int[] a)
    {
        // Makes 2n random swaps. Ranges end at n - 0.001 so truncation gives 0..n-1; for n = 3,
        // values up to 2.999 cast to 2.
        for (int i = 0; i < a.Length * 2; i++)
        {
            int first = (int)Random.Range(0, a.Length - 0.001f);
            int second = (int)Random.Range(0, a.Length - 0.001f);

            // The arithmetic swap needs distinct indices; with first == second it would zero the
            // entry.
            if (first != second)
            {
                a[first] = a[first] + a[second];
                a[second] = a[first] - a[second];
                a[first] = a[first] - a[second];
            }
        }
    }

    public void IncrementSolved(bool cor)
    {
        solved++;

        if (cor)
            correctSolved++;

        UpdateSolvedText();

        // Marks the score entry of currentGroup, the group in view.
        UpdateScore(currentGroup, cor);

        // Once every group has one answer, the word selectors except the last are disabled and the
        // round closes after a second.
        if (solved == groupCount)
        {
            for (int i = 0; i < wordSelectors.Length - 1; i++)
            {
                wordSelectors[i].interactable = false;
            }

            StartCoroutine(WaitBeforeClose());
        }
    }

    IEnumerator WaitBeforeClose()
    {
        yield return new WaitForSeconds(1f);

        gun.exEnded = true;
        Cursor.visible = true;
        // Shows the cursor again, freezes the aim and zooms the view out.
        GetComponentInParent<ExZoomIn>().ZoomOut_();

        if (RestartTimes < 2)
        {
            restartBox.GetComponent<Button>().interactable = true;
        }

        gun.ChangeCanShoot(false);

        // Also cancels a pending CloseDoorsInSeconds.
        StopAllCoroutines();
    }

    void UpdateCurrentIndex()
    {
        // Score child currentGroup + 1 is that group's entry; the marker goes 25 units below it.
        RectTransform targetScore = score.transform.GetChild(currentGroup + 1).GetComponent<RectTransform>();
        currentUI.GetComponent<RectTransform>().localPosition = new Vector3(targetScore.localPosition.x, targetScore.localPosition.y - 25f, 0);


        category.text = categoriesList[currentGroup - 1];
    }

    void UpdateScore(int index, bool cor)
    {
        GameObject triadScore = score.transform.GetChild(index + 1).gameObject;

        if (cor)
        {
            // Child 1 of the entry is the correct mark and child 2 the wrong mark; exactly one is
            // shown.
            triadScore.transform.GetChild(1).gameObject.SetActive(true);
            triadScore.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            triadScore.transform.GetChild(1).gameObject.SetActive(false);
            triadScore.transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    public void AddIncorrectGroup(Transform cg)
    {
        cartGroupsIncorrect.Add(cg);
    }

    void UpdateSolvedText()
    {
        solvedText.text = correctSolved.ToString() + "/" + groupCount.ToString();

        // Sends the score and total to the ExZoomIn above this object.
        GetComponentInParent<ExZoomIn>().ExScore = correctSolved;
        GetComponentInParent<ExZoomIn>().ExTotal = groupCount;
    }

    IEnumerator CloseDoorsInSeconds(float sec)
    {
        yield return new WaitForSeconds(sec);
        doors.SetBool("open", false);
    }

    public void Restart()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        RestartTimes++;
        for (int i = 0; i < wordSelectors.Length - 1; i++)
        {
            wordSelectors[i].interactable = true;
        }

        int[] indxs = new int[carts.GetChild(0).childCount];

        for (int i = 0; i < indxs.Length; i++)
        {
            indxs[i] = i;
        }

        int cartIndex = 0;
        // After a perfect round every group is queued, so the whole round is replayed.
        if (groupCount == correctSolved)
        {
            foreach(Transform o in carts)
            {
                cartGroupsIncorrect.Add(o);
            }
        }

        foreach (Transform o in cartGroupsIncorrect)
        {
            ShuffleArray(ref indxs);
            foreach (Transform c in o)
            {
                Cart cs = c.GetComponent<Cart>();
                // Words are looked up by the group's sibling index, since the queue order follows
                // hit order.
                cs.label.text = words[o.GetSiblingIndex()].triad[indxs[cartIndex]];
                cs.label.color = Color.white;
                cs.id = indxs[cartIndex];
                cs.EnableCrate();
                cs.ActivateCrate();
                cartIndex++;
            }
            // sibling + 2 matches UpdateScore's index + 1, because currentGroup is one-based and
            // sibling indices zero-based.
            Transform triadScore = score.transform.GetChild(o.GetSiblingIndex() + 2);
            triadScore.GetChild(1).gameObject.SetActive(false);
            triadScore.GetChild(2).gameObject.SetActive(false);
            cartIndex = 0;
        }

        // The first queued group becomes the one the carts slide back to.
        int index = cartGroupsIncorrect[0].GetSiblingIndex();
        cartGroupsIncorrect = new List<Transform>();
        if (groupCount == correctSolved)
        {
            solved = 0;
            correctSolved = 0;
        }
        else
        {
            // Leaves solved equal to correctSolved: solved 6 and correct 4 give 6 - 2 = 4.
            solved -= (solved - correctSolved);
        }

        UpdateSolvedText();
        // Carts go back to their starting positions, slide index steps, and NextCartGroup adds 1,
        // so currentGroup ends as the group's one-based number.
        currentGroup = index;
        ResetCartPositions();
        for (int i = 0; i < index; i++)
        {
            foreach (Transform o in carts)
            {
                o.GetComponent<CartGroup>().SlideCart();
            }
        }

        NextCartGroup();

        // Stays off until the next round ends.
        restartBox.GetComponent<Button>().interactable = false;

        print("called restart");
        gun.exEnded = false;        
        GetComponentInParent<ExZoomIn>().ZoomInByRestart();
    }

    void ResetCartPositions()
    {
        foreach (Transform o in carts)
        {
            foreach(Transform c in o)
            {
                c.GetComponent<Cart>().ReturnToInitPos();
            }
        }
    }

    public void SlideCartsButton(int buttonId)
    {
        if (currentGroup == buttonId)
            return;

        // C# % can be negative, so adding 6 keeps the forward distance positive: current 5, button
        // 2 gives ((-3 % 6) + 6) % 6 = 3 slides.
        int diff = (((buttonId - currentGroup) % 6) + 6) % 6;
        for (int i = 0; i < diff; i++)
        {
            foreach (Transform o in carts)
            {
                o.GetComponent<CartGroup>().SlideCart();
            }
        }

        currentGroup = buttonId;

        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick);

        UpdateCurrentIndex();
    }
}
