/*
 * Holds one narration clip, its text and timings, and extra audio clips. VideoManager picks the
 * asset whose unit, chapter and part match the menu selection, and starts narration waitTime
 * seconds after the video.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TextEffects
{
    [System.Serializable]
    public class PhraseAsset : ScriptableObject
    {
        public int MyUnit;
        public int MyChapter;
        public int MyPart;
        public float waitTime;


        public AudioClip Clip;

        public AudioClip MyAmbientClip;
        public AudioClip MyMusicClip;
        public AudioClip MySfxClip;
        public AudioClip MySpecialClip;
        [Multiline]
        public string Text;
        public List<Timing> Timings = new List<Timing>();
    }
}
