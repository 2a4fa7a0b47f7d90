using UnityEngine;

/// <summary>
/// The video scene's sounds: the interface clicks, and the four sources of the ambient layers, which the
/// panel pauses and resumes together.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager MyVars;

    public AudioSource interfaceAudioSource;
    public AudioClip selectSound;
    public AudioClip overSound;

    public AudioSource AmbientAudioSource;
    public AudioSource musicAudioSource;
    public AudioSource sfxAudioSource;
    public AudioSource specialAudioSource;

    private void Awake()
    {
        MyVars = this;
    }

    public void MySelectSoundPlay()
    {
        interfaceAudioSource.PlayOneShot(selectSound);
    }

    public void MyOverSoundPlay()
    {
        interfaceAudioSource.PlayOneShot(overSound);
    }
}
