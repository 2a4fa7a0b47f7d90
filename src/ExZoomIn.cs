/*
 * Runs one exercise's zoomed-in view: on start or a button event it plays ambient sound, shows
 * ExZoom and turns the exercise's virtual camera off, and on zoom out it turns the camera back on,
 * saves ExScore and ExTotal for the current level and exercise and shows a good or bad award.
 * Awake resolves the camera, the Puzzle object and ExZoom before Start runs the first zoom in.
 * ZoomInByRestart hides the awards, locks the end button and resets the Puzzle animation, then
 * zooms in again.
 */
using System.Collections;
using System.Collections.Generic;
using Platformer;
using UnityEngine;
using UnityEngine.UI;

public class ExZoomIn : MonoBehaviour
{
    public GameObject ExZoom;
    public GameObject ExVcam;
    public bool ExChecked = false;
    public bool PlayPapa = false;
    public GameObject EndEx;
    public Button infoBtn;
    public GameObject FinalAnimation;
    public GameObject Award;
    public GameObject BadAward;
    public int ExScore;
    public int ExTotal;
    public bool ExZoomUseCursor;

    public GameObject InfoEx;
    public bool ExInfoDoneOnce = false;

    void Start()
    {
       StartCoroutine("ZoomIn"); //activates coroutine
    }

   
    /// <summary>
    /// Runs before Start, so ExZoom is hidden and the end button is locked before the first ZoomIn
    /// shows anything; the camera is picked from ExManager's CameraTypes by the current ExType.
    /// </summary>
    void Awake()
    {
        EndEx.GetComponent<Button>().interactable = false;
       //find camera
        ExVcam = ExManager.MyVars.CameraTypes[ExManager.MyVars.ExType];

        FinalAnimation = GameObject.Find("Puzzle");

        ExZoom = GameObject.FindGameObjectWithTag("ExZoom");

        ExZoom.SetActive(false);
    }

   
    
    public void EmptyAmmo()
    {
        // Adds ten to the shared ammo count on each call, with no upper limit here.
        PlayerCollectablesInventory.MyVars.AmmoCollectable += 10;
    }

    void Update()
    {
        
    }
    public void ZoomIn_()
    {
        StartCoroutine("ZoomIn"); //coroutine trigger when get button event
    }
   
    IEnumerator ZoomIn() //coroutine function
    {
        AudioClipManager.MyVars.PlayAmbientSound(AudioClipManager.MyVars.AmbientSoundExersices);
        
        // ExZoom appears after 0.5 seconds, and the info button and camera switch follow one
        // second later, 1.5 seconds in all.
        yield return new WaitForSeconds(.5f); //time the coroutine is waiting
        ExZoom.SetActive(true);
        yield return new WaitForSeconds(1); //time the coroutine is waiting

        infoBtn.interactable = true; 
        
        ExVcam.SetActive(false);

        InfoManager.MyVars.MyExInfo =InfoEx;
        // The info panel opens only on the first zoom in, so a restart does not show it again.
        if (ExInfoDoneOnce == false)
        {
            InfoEx.SetActive(true);
            ExInfoDoneOnce = true;
        }
    }

    IEnumerator ZoomInByRestartCO()
    {
        //unity algo where we need to make an animator play and disable it without flicker
        if (FinalAnimation != null)
        {
            FinalAnimation.GetComponent<Animator>().Play("Idle");
            // The animator is disabled only after the frame ends, so the Idle state is applied
            // first.
            yield return new WaitForEndOfFrame();
            FinalAnimation.GetComponent<Animator>().enabled = false;
        }
    }
    public void ZoomInByRestart()
    {
        EndEx.GetComponent<Button>().interactable = false;
        Award.SetActive(false);
        BadAward.SetActive(false);
        StartCoroutine(ZoomInByRestartCO());
        StartCoroutine("ZoomIn"); //restart coroutine trigger
    }

    public void ZoomOut_()
    {
        StartCoroutine(ZoomOut()); //coroutine trigger when get button event
        infoBtn.interactable = false;

        ExZoom.SetActive(false);

        ExVcam.SetActive(true);

        ExChecked = true;
}

    IEnumerator ZoomOut() //coroutine function
    {
        // Scores are stored per level and per exercise, overwriting any earlier value for the same
        // pair.
        SaveMyData.MyVars.MyScoreAnaLvl[MenuManager.MyVars.MyLevel][ExManager.MyVars.CurrentEx] = ExScore;
        SaveMyData.MyVars.MyTotalAnaLvl[MenuManager.MyVars.MyLevel][ExManager.MyVars.CurrentEx] = ExTotal;

        // Any score above zero counts as a success, while zero or a negative score shows BadAward;
        // both paths remove the ambient audio object and unlock the end button.
        if(ExScore > 0)
        {
            Destroy(GameObject.FindGameObjectWithTag("AudioAmbient"), 0.01f);
            AudioClipManager.MyVars.PlayASound( AudioClipManager.MyVars.Ex_AwardSound);
            Award.SetActive(true);
            EndEx.GetComponent<Button>().interactable = true;
            yield return new WaitForSeconds(2);
        }
        else
        {
            Destroy(GameObject.FindGameObjectWithTag("AudioAmbient"), 0.01f);
            AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.Ex_JokerSound);
            BadAward.SetActive(true);
            EndEx.GetComponent<Button>().interactable = true;
            yield return new WaitForSeconds(2);
        }

    }

}
