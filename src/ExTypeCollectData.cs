/*
 * Shows the shared exercise UI when the component starts, and hides it again when Close_UI_Ex is
 * called.
 */
using UnityEngine;

public class ExTypeCollectData : MonoBehaviour
{
    public GameObject[] CanvasExTypes; 
    public GameObject GeneralExUI;
    void Start()
    {
        GeneralExUI.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Close_UI_Ex()
    {
        GeneralExUI.SetActive(false);
    }
}
