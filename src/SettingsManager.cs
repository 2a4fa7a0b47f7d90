/*
 * Runs the options screen. Three volume sliders with mute buttons drive exposed AudioMixer
 * parameters, three buttons pick a quality preset, and canvases under levelContainer are fitted to
 * the screen's aspect ratio. Slider positions, mute flags and pre-mute values live in static
 * fields, so a new instance created by a scene load restores them in Awake. PlayerPrefs keeps
 * volumes and quality between runs through LoadPlayerPref. The quality preset also toggles
 * post-processing on the main camera and the first effect object.
 */
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;

using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; QualitySelected reads EffeQualityObjects through it.
    /// </summary>
    public static SettingsManager MyVars;
    public Slider Slider_01;
    public Sprite Slider_01_Ico_Muted;
    public Sprite Slider_01_Ico_UnMuted;
    public GameObject Slider_01_btn;
    /// <summary>
    /// True while the master slider is muted; static so the state survives scene loads.
    /// </summary>
    public static bool Slider01_bool = false;
    /// <summary>
    /// Slider value saved at mute time and written back to the slider and mixer on unmute.
    /// </summary>
    public static float Slider_01_LastValue = 0f;

    public Slider Slider_02;
    public Sprite Slider_02_Ico_Muted;
    public Sprite Slider_02_Ico_UnMuted;
    public GameObject Slider_02_btn;
    public static bool Slider02_bool = false;
    public static float Slider_02_LastValue = 0f;

    public Slider Slider_03;
    public Sprite Slider_03_Ico_Muted;
    public Sprite Slider_03_Ico_UnMuted;
    public GameObject Slider_03_btn;
    public static bool Slider03_bool = false;
    public static float Slider_03_LastValue = 0f;

    float VolumeSlider;


    public AudioMixer audioMixer;

    public GameObject UMP_Player;
    public GameObject[] QualityOptions;
    public GameObject ActivePostCamera;
    public static int QualityInt;
    int FirstEnter;
    void Awake()
    {
        MyVars = this;
        canvases = levelContainer.GetComponentsInChildren<Canvas>(true);

        foreach (Canvas c in canvases)
        {
            // Screens wider than 16:9 match height and others match width; for example 2560x1080
            // gives 2.37 > 1.78, so height is matched.
            if (c.GetComponent<CanvasScaler>().uiScaleMode == CanvasScaler.ScaleMode.ScaleWithScreenSize && (float)Screen.width / (float)Screen.height > 16.0f / 9.0f)
            {
                c.GetComponent<CanvasScaler>().matchWidthOrHeight = 1; // match height for upscaling
            }
            else
            {
                c.GetComponent<CanvasScaler>().matchWidthOrHeight = 0; // match width for downscaling or resolutions smller than 16:9
            }
        }

        if (Slider01_bool == true)
        {
            
            // Restoring a mute clears the flag first, so the following SetVolumeA_0 call takes its
            // mute branch again. That call stores the restored value as the pre-mute value, sets
            // slider and mixer to -80 and also plays the UI click sound.
            Slider_01.value = Slider_01_LastValue;
            Slider01_bool = !Slider01_bool;
            SetVolumeA_0();
            
            
        } else
        {
            
            // When not muted, the slider returns to the position recorded by SetMasterVolume.
            Slider_01.value = slider1Value;
        }
        if (Slider02_bool == true)
        {
            Slider_02.value = Slider_02_LastValue;
            Slider02_bool = !Slider02_bool;
            SetVolumeB_0();
            
        } else
        {
            
            Slider_02.value = slider2Value;
        }

        if (Slider03_bool == true)
        {
            Slider_03.value = Slider_03_LastValue;
            Slider03_bool = !Slider03_bool;
            SetVolumeC_0();
            
        } else
        {
           
            Slider_03.value = slider3Value;
        }
    }

    /// <summary>
    /// Last slider positions, written by the Set*Volume handlers and read in Awake.
    /// </summary>
    private static float slider1Value;
    private static float slider2Value;
    private static float slider3Value;

    public GameObject[] EffeQualityObjects;


    /// <summary>
    /// Toggles SFX mute. Muting stores the current value, drives mixer and slider to -80 and locks
    /// the slider; unmuting writes the stored value back to both and unlocks it. The button icon
    /// follows the state.
    /// </summary>
    public void SetVolumeC_0()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        if (Slider03_bool == false)
        {
            Slider03_bool = true;
            Slider_03_LastValue = Slider_03.value;
            audioMixer.SetFloat("SFXVolume", -80);
            Slider_03.value = -80;
            Slider_03_btn.GetComponent<Image>().sprite = Slider_03_Ico_Muted;
            Slider_03.interactable = false;
        }
        else
        {
            if (Slider03_bool == true)
            {
                Slider03_bool = false;
                audioMixer.SetFloat("SFXVolume", Slider_03_LastValue);
                Slider_03.value = Slider_03_LastValue;
                Slider_03_btn.GetComponent<Image>().sprite = Slider_03_Ico_UnMuted;
                Slider_03.interactable = true;
            }
            
        }

    }
    void OnEnable()
    {
        // Reapplies the static preset each time the object is enabled; QualityInt stays 0 until a
        // preset is chosen or loaded.
        QualitySelected(QualityInt);
    }
    /// <summary>
    /// Same toggle as SetVolumeC_0, for the MusicVolume parameter.
    /// </summary>
    public void SetVolumeB_0()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        if (Slider02_bool == false)
        {
            Slider02_bool = true;
            Slider_02_LastValue = Slider_02.value;
            audioMixer.SetFloat("MusicVolume", -80);
            Slider_02.value = -80;
            Slider_02_btn.GetComponent<Image>().sprite = Slider_02_Ico_Muted;
            Slider_02.interactable = false;
        }
        else
        {
            if (Slider02_bool == true)
            {
                Slider02_bool = false;
                audioMixer.SetFloat("MusicVolume", Slider_02_LastValue);
                Slider_02.value = Slider_02_LastValue;
                Slider_02_btn.GetComponent<Image>().sprite = Slider_02_Ico_UnMuted;
                Slider_02.interactable = true;
            }
               
        }

    }

    /// <summary>
    /// Same toggle for MasterVolume; unmuting sets the slider before the mixer, the reverse of the
    /// other two.
    /// </summary>
    public void SetVolumeA_0()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        if (Slider01_bool == false)
        {
            Slider01_bool = true;
            Slider_01_LastValue = Slider_01.value;
            audioMixer.SetFloat("MasterVolume", -80);

            Slider_01_btn.GetComponent<Image>().sprite = Slider_01_Ico_Muted;
            Slider_01.value = -80;
            Slider_01.interactable = false;

        }
        else
        {
            if (Slider01_bool == true)
            {
                print("Set ValueUnMuted sliderA" + (Slider_01_LastValue) + (Slider_01.value));
                Slider_01.value = (Slider_01_LastValue);
                audioMixer.SetFloat("MasterVolume", Slider_01_LastValue);
                Slider01_bool = false;

                Slider_01_btn.GetComponent<Image>().sprite = Slider_01_Ico_UnMuted;
                Slider_01.interactable = true;
            }
            
        }

    }

    /// <summary>
    /// Ignored while master is muted. Values below -23 silence the mixer at -80 and show the muted
    /// icon without saving: -30 leaves the stored PlayerPrefs value unchanged, while -10 is applied
    /// and saved.
    /// </summary>
    public void SetMasterVolume(float volume)
    {
        if (Slider01_bool == false)
        {
            if (volume < -23f)
            {
                audioMixer.SetFloat("MasterVolume", -80f);
                Slider_01_btn.GetComponent<Image>().sprite = Slider_01_Ico_Muted;
            }
            else
            {
                audioMixer.SetFloat("MasterVolume", volume);
                PlayerPrefs.SetFloat("MasterVolume", volume);
                Slider_01_btn.GetComponent<Image>().sprite = Slider_01_Ico_UnMuted;
            }

            slider1Value = Slider_01.value;
        }
    }

    /// <summary>
    /// Has no mute check, unlike SetMasterVolume, and its audible branch also records the value in
    /// Slider_02_LastValue for the unmute toggle.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        
        if (volume < -23f)
        {
            audioMixer.SetFloat("MusicVolume", -80f);
            Slider_02_btn.GetComponent<Image>().sprite = Slider_02_Ico_Muted;
        }
        else
        {
            audioMixer.SetFloat("MusicVolume", volume);
            PlayerPrefs.SetFloat("MusicVolume", volume);
            Slider_02_btn.GetComponent<Image>().sprite = Slider_02_Ico_UnMuted;
            Slider_02_LastValue = Slider_02.value;
        }




        slider2Value = Slider_02.value;
    }

    /// <summary>
    /// Same mapping as SetMusicVolume, applied to the SFXVolume parameter.
    /// </summary>
    public void SetSFXVolume(float volume)
    {
        
        {
            if (volume < -23f)
            {
                audioMixer.SetFloat("SFXVolume", -80f);
                Slider_03_btn.GetComponent<Image>().sprite = Slider_03_Ico_Muted;
            }
            else
            {
                audioMixer.SetFloat("SFXVolume", volume);
                PlayerPrefs.SetFloat("SFXVolume", volume);
                Slider_03_btn.GetComponent<Image>().sprite = Slider_03_Ico_UnMuted;
                Slider_03_LastValue = Slider_03.value;
            }

        }
        slider3Value = Slider_03.value;
    }

    public GameObject MyMainCamera;
    public GameObject levelContainer;
    public Canvas[] canvases;


    /// <summary>
    /// k selects both a button in QualityOptions and a Unity quality level, so it must be 0 to 2
    /// and QualityOptions needs at least three entries. The chosen button is disabled to show it as
    /// selected, and the choice is saved to PlayerPrefs.
    /// </summary>
    public void QualitySelected(int k)
    {

        for (int a = 0; a < 3; a++)
        {
            QualityOptions[a].GetComponent<Button>().interactable = true;
        }
        QualityOptions[k].GetComponent<Button>().interactable = false;
        QualityInt = k;
        // Passing true also applies the level's expensive changes at once.
        QualitySettings.SetQualityLevel(QualityInt, true);
        PlayerPrefs.SetInt("QualityInt", QualityInt);

        if (QualityInt == 0)
        {
            // Presets 0 and 1 turn off post-processing; preset 2 turns it back on.
            MyMainCamera.GetComponent<PostProcessLayer>().enabled = false;
            MyMainCamera.GetComponent<PostProcessVolume>().enabled = false;
            if (EffeQualityObjects.Length != 0)
            {
                MyVars.EffeQualityObjects[0].SetActive(false);
            }
        }
        else if (QualityInt == 1)
        {
            MyMainCamera.GetComponent<PostProcessLayer>().enabled = false;
            MyMainCamera.GetComponent<PostProcessVolume>().enabled = false;
            if (EffeQualityObjects.Length != 0)
            {
                MyVars.EffeQualityObjects[0].SetActive(true);

            }

        }
        else if (QualityInt == 2)
        {
            MyMainCamera.GetComponent<PostProcessLayer>().enabled = true;
            MyMainCamera.GetComponent<PostProcessVolume>().enabled = true;
            // At preset 2 the first effect object is switched on only when no ExManager exists or
            // its ExMode is off; otherwise it keeps its current state.
            if (ExManager.MyVars == null || (ExManager.MyVars != null && ExManager.MyVars.ExMode == false))
            {
                if (EffeQualityObjects.Length != 0)
                {
                    MyVars.EffeQualityObjects[0].SetActive(true);

                }
            }
                

        }
    }

    /// <summary>
    /// Restores quality and volumes from PlayerPrefs; unlike QualitySelected it leaves
    /// post-processing and effect objects untouched.
    /// </summary>
    public void LoadPlayerPref()
    {
        QualityInt = PlayerPrefs.GetInt("QualityInt");
        QualitySettings.SetQualityLevel(QualityInt, true);

        for (int a = 0; a < 3; a++)
        {
            QualityOptions[a].GetComponent<Button>().interactable = true;
        }
        QualityOptions[QualityInt].GetComponent<Button>().interactable = false;


        // Sliders default to 1 when no key exists, but the mixer reads without a default and gets
        // 0 in that case, so on a first run slider and mixer differ.
        Slider_01.value = PlayerPrefs.GetFloat("MasterVolume", 1f);
        audioMixer.SetFloat("MasterVolume", PlayerPrefs.GetFloat("MasterVolume"));
        Slider_02.value = PlayerPrefs.GetFloat("MusicVolume", 1f);
        audioMixer.SetFloat("MusicVolume", PlayerPrefs.GetFloat("MusicVolume"));
        Slider_03.value = PlayerPrefs.GetFloat("SFXVolume", 1f);
        audioMixer.SetFloat("SFXVolume", PlayerPrefs.GetFloat("SFXVolume"));
        print("First ENTER default" + FirstEnter);
    }

    public void MyAppQuit()
    {
        // Clears the menu-loaded flag before loading the LessonMenu scene from the lesson asset
        // bundle.
        SaveMyData.MyVars.MenuLoadedOnce = false;
        lib.AssetBundleLoader.Instance.loadScene("LessonMenu", lib.AssetBundleLoader.Instance.LessonBundlePath, true);
    }
}
