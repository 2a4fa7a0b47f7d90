using System.Collections;
using UnityEngine;

/// <summary>
/// The adventure's sounds: the clips its scripts play, the background music with its fades and the
/// looping ambient sound of an exercise.
/// </summary>
public class AudioClipManager : MonoBehaviour
{
    public static AudioClipManager MyVars;
    public AudioSource BgmusicAudioSource;
    public AudioSource SoundsAudioSource;
    public float FadeTime = 1f;

    public AudioClip UIclick;
    public AudioClip UIclick_;
    public AudioClip UIclick_X;
    public AudioClip[] PlayerSelectionSound;
    public AudioClip MyEnterCaveSound;
    public AudioClip Outro;
    public AudioClip AmbientSoundExersices;
    public AudioClip Ex_AwardSound;
    public AudioClip Ex_JokerSound;
    public AudioClip Ex_CorrectSound;
    public AudioClip Ex_WrongSound;
    public AudioClip DD_Select;
    public AudioClip DD_Release;
    public AudioClip PinakidaDrop;
    public AudioClip LockRotate;
    public AudioClip LockRelease;
    public AudioClip OpenLock;
    public AudioClip RockDoor;
    public AudioClip MyScoreLineNext;
    public AudioClip MineCarts_Nextbutton;
    public AudioClip CannonBomb;
    public AudioClip CannonEmpty;
    public AudioClip CannonReload;

    void Awake()
    {
        MyVars = this;
    }

    public void PlayASound(AudioClip clip)
    {
        SoundsAudioSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Loops the clip on its own object tagged "AudioAmbient", which the exercise removes when it
    /// ends (DestroyAudio does the same when the exercise is left).
    /// </summary>
    public void PlayAmbientSound(AudioClip clip)
    {
        GameObject ambient = new GameObject("AmbientSound");
        ambient.tag = "AudioAmbient";
        ambient.transform.SetParent(transform);
        AudioSource source = ambient.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = true;
        source.Play();
    }

    public void FadeInBgMusic()
    {
        StopAllCoroutines();
        StartCoroutine(FadeBgMusic(1f));
    }

    public void FadeOutBgMusic()
    {
        StopAllCoroutines();
        StartCoroutine(FadeBgMusic(0f));
    }

    IEnumerator FadeBgMusic(float to)
    {
        if (to > 0f && !BgmusicAudioSource.isPlaying)
        {
            BgmusicAudioSource.volume = 0f;
            BgmusicAudioSource.Play();
        }
        float from = BgmusicAudioSource.volume;
        for (float t = 0f; t < FadeTime; t += Time.deltaTime)
        {
            BgmusicAudioSource.volume = Mathf.Lerp(from, to, t / FadeTime);
            yield return null;
        }
        BgmusicAudioSource.volume = to;
        if (to == 0f)
        {
            BgmusicAudioSource.Stop();
        }
    }
}
