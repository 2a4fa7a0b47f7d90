/*
 * An event whose only payload is the AudioClip its listeners receive.
 */
using UnityEngine;

namespace lib
{
    public class SoundClipEvent : CustomEvent
    {
        public AudioClip audioClip { get; set; }
    }
}
