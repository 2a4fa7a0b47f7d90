/*
 * Shows timed subtitle lines for the current track's narration. UpdateValues resets the state,
 * picks the PhraseAsset that matches the static unit, chapter and track, and assigns its clip;
 * startNarration plays it from the start. Each frame, Update then goes through Timings in order,
 * showing a line while the audio time is inside its window and moving on after the time leaves it,
 * and it hides the subtitle once the list is finished or the narration has not started.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DigitalRuby.LowPolyWater;
using UnityEngine.XR;
using TextEffects;


public class SubManager : MonoBehaviour
{
    public static SubManager MyVars;
    public PhraseAsset[] ScriptableData;
    public GameObject MySub;
    public GameObject MyInfoValuesSub;

    public AudioSource MySubSource;

    public int SubPoint = 12;
    public int Duration = 5;

    public bool UseSubtitles = true;
    public int counter;
    public float Cduration;

    public bool CallOnceSmthing;
    public bool CallNextSub;

    public PhraseAsset MyCurrentData;

    public bool NarrationStarted;
        // Start is called before the first frame update
    void Start()
    {
    }

    private void Awake()
    {
        MyVars = this;
    }
    /// <summary>
    /// Scans all assets, and the last match wins; if none match, MyCurrentData keeps its earlier
    /// value.
    /// </summary>
    public void FindCurrentData()//is auto called via UpdateValues at VideoManager when the User chooses a track
    {
        print("entered Find currentData" + MainMenuManager.CurrentUnit);
        for (int i = 0; i < ScriptableData.Length; i++)
        {

            if (ScriptableData[i].MyUnit == MainMenuManager.CurrentUnit && 
                ScriptableData[i].MyChapter == MainMenuManager.CurrentChapter &&
                ScriptableData[i].MyPart == MainMenuManager.CurrentTrack)
            {
                MyCurrentData = ScriptableData[i];
                print("Current Data" + ScriptableData[i].name);

            }

        }
    }

    public void UpdateValues()
    {
        CallOnceSmthing = false;
        counter = 0;
        NarrationStarted = false;

        print("coming untill here");
        // Resetting counter and CallOnceSmthing restarts the timing walk from the first line for
        // the new clip.
        StopCoroutine("MyDisplayTime");
        FindCurrentData();
        MySubSource.clip = MyCurrentData.Clip;

    }


    public void startNarration()
    {
        NarrationStarted = true;
        MySubSource.Stop();
        MySubSource.Play();
        print("narration started");
    }



    private void Update()
    {

        
        if (counter < MyCurrentData.Timings.Count && NarrationStarted == true)
        {
            if (MySubSource.time > MyCurrentData.Timings[counter].StartPosition &&
                MySubSource.time < MyCurrentData.Timings[counter].EndPosition)//just display the text without decreasing our counter
            {
                if (!CallOnceSmthing && UseSubtitles == true)
                {
                    MySub.GetComponent<Text>().text = MyCurrentData.Timings[counter].Text;
                    CallOnceSmthing = true;
                    MySub.SetActive(true);
                }
            }
            else
            {
                // The line advances only while CanFollow is true, so with the video panel open the
                // counter stays on the current line.
                if(CallOnceSmthing && MobileVideoPanelController.MyVars.CanFollow == true)//call once only
                {
                    IncreaceCounter();
                    MySub.SetActive(false);
                    MySub.GetComponent<Text>().text = "";
                }
            

                
            }
        }
        else
        {
            //all audios are done
            MySub.SetActive(false);
            MySub.GetComponent<Text>().text = "";
            NarrationStarted = false;
        }
      
         
       



    }


    /// <summary>
    /// Clears the shown flag and caps counter at Timings.Count; reaching the cap sends Update into
    /// its finished branch.
    /// </summary>
    public void IncreaceCounter()
    {
        CallOnceSmthing = false;
        if (counter < MyCurrentData.Timings.Count)  //Stop Exceptions
        {
            counter++;
        }
        
    }

}
