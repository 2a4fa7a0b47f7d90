/*
 * Plays a clip chosen by category from the video manager's current data on one audio source, and
 * fades that source's volume in or out. The last instance to wake is exposed through a static
 * field. The fade methods start coroutines that change the volume a little each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class DynamicAudioAmbient : MonoBehaviour
{
    public static DynamicAudioAmbient MyVars;

    public AudioSource myAudioSource;
    public AudioClip myAudioClip;
    public string mySoundategory;
    public VideoManager MyRefToVideoManager;

    void Awake()
    {
        MyVars = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }
    public void FadeOutCustomAudio()
    {
        StartCoroutine(FadeOutSound());
    }

    public void FadeInCustomAudio()
    {
        StartCoroutine(FadeInSound());
    }

    IEnumerator FadeOutSound()
    {
        while (myAudioSource.volume > 0)
        {
            print("volume IEnumarator");
            // Yielding a float only waits one frame, so at 0.6 per second a fade from 1 to 0 takes
            // about 1.7 seconds.
            yield return myAudioSource.volume -= 0.6f * Time.deltaTime;
        }
    }

    IEnumerator FadeInSound()
    {
        while (myAudioSource.volume < 1)
        {
            yield return myAudioSource.volume += 0.6f * Time.deltaTime;
        }
    }
    public void EnableCustomAudio()
    {
        // The category must match exactly, including case, or nothing plays.
        if (mySoundategory == "Ambient")
        {

            myAudioClip = MyRefToVideoManager.MyCurrentData.MyAmbientClip;
            myAudioSource.clip = myAudioClip;
            myAudioSource.Play();


        }
        if (mySoundategory == "Music")
        {

            myAudioClip = MyRefToVideoManager.MyCurrentData.MyMusicClip;
            myAudioSource.clip = myAudioClip;
            myAudioSource.Play();
        }
        if (mySoundategory == "Sfx")
        {
            // Sfx and Special keep the current clip when the data has none, while Ambient and
            // Music assign whatever is there.
            if (MyRefToVideoManager.MyCurrentData.MySfxClip != null)
            {

                myAudioClip = MyRefToVideoManager.MyCurrentData.MySfxClip;
                myAudioSource.clip = myAudioClip;
                myAudioSource.Play();
            }

        }
        if (mySoundategory == "Special")
        {
            if (MyRefToVideoManager.MyCurrentData.MySpecialClip != null)
            {

                myAudioClip = MyRefToVideoManager.MyCurrentData.MySpecialClip;
                myAudioSource.clip = myAudioClip;
                myAudioSource.Play();
            }

        }
    }
}
