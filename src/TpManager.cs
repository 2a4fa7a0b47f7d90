/*
 * Shows the content for the current selection: OnEnable activates the current unit's object and
 * caches its tours and the current chapter's parts, then nextTour and nextPart switch which tour
 * or part is visible, using MainMenuManager's static indexes.
 */
using UnityEngine;

public class TpManager : MonoBehaviour
{
    public static TpManager MyVars;

    public GameObject[] MyUnits;
    public GameObject[] MyTempTours;
    public GameObject[] MyTempParts;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void Awake()
    {
        MyVars = this;
    }

    private void OnEnable()
    {
        MyUnits[MainMenuManager.CurrentUnit].SetActive(true);
        MyTempTours = MyUnits[MainMenuManager.CurrentUnit].GetComponent<TourManager>().MyTours;
        MyTempParts = MyTempTours[MainMenuManager.CurrentChapter].GetComponent<PartManager>().MyParts;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void nextTour(int NewTour)
    {
        // Hides tours 0 to 2 before showing NewTour, so MyTempTours needs at least three entries.
        for (int i = 0; i < 3; i++)
        {
            MyTempTours[i].SetActive(false);
        }

        MyTempTours[NewTour].SetActive(true);
    }

    public void nextPart()
    {
        // Hides parts 0 to 3 and then shows the part for the current track, so the track must be 0
        // to 3.
        for (int i = 0; i < 4; i++)
        {
            MyTempParts[i].SetActive(false);
        }

        MyTempParts[MainMenuManager.CurrentTrack].SetActive(true);
    }
}
