using UnityEngine;

/// <summary>
/// App-wide settings: the data root that holds Assets/, the downloadable-content folder, the VR
/// mode, the favourites filter and the volumes.
/// </summary>
public class MainSettings : MonoBehaviour
{
    public static MainSettings Instance;

    public string DEFAULT_PATH;
    public string DLC_FOLDER = "DLC";
    public bool IsVR;
    public bool favouriteIsOn;
    public float SFXVolume = 1f;
    public float musicVolume = 1f;

    void Awake()
    {
        Instance = this;

        if (string.IsNullOrEmpty(DEFAULT_PATH))
        {
            DEFAULT_PATH = Application.dataPath;
        }
    }
}
