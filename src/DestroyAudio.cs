using UnityEngine;

/// <summary>
/// On the object tagged "AudioAll": silences the exercise's ambient sounds when the exercise is
/// left.
/// </summary>
public class DestroyAudio : MonoBehaviour
{
    public void CallKillAudio()
    {
        foreach (GameObject ambient in GameObject.FindGameObjectsWithTag("AudioAmbient"))
        {
            Destroy(ambient);
        }
    }
}
