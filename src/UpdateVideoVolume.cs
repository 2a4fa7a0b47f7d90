/*
 * Copies the volume of the AudioSource on the same GameObject to the assigned media player, once
 * in Start and again every frame. Unity's 0 to 1 volume becomes the player's 0 to 100 scale.
 */
using UnityEngine;
using System;
using UMP;


public class UpdateVideoVolume : MonoBehaviour
{
    public UniversalMediaPlayer uvp;
    AudioSource audiosource;

    void Awake()
    {
        audiosource = GetComponent<AudioSource>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // A muted source in a 64-bit process sets player volume 1, not 0. Any other value is
        // scaled, so 0.5 gives 50.
        if (audiosource.volume == 0 && System.Environment.Is64BitProcess)
        {
            uvp.Volume = 1;
        }
        else
        {
            uvp.Volume = audiosource.volume * 100;
        }
    }
    void Update()
    {
        if (audiosource.volume == 0 && System.Environment.Is64BitProcess)
        {
            uvp.Volume = 1;
        }
        else
        {
            uvp.Volume = audiosource.volume * 100;
        }
    }
}
