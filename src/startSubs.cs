/*
 * Starts SubtitleDisplayer's subtitle loop once when this object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class startSubs : MonoBehaviour
{
    void Start()
    {
        SubtitleDisplayer.Instance.StartSubs();
    }
}
