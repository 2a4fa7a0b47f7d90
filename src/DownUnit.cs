using UnityEngine;
using UnityEngine.UI;

public class DownUnit : MonoBehaviour
{
    public Text unitText;

    // Start is called before the first frame update
    private void Start()
    {
    }

    private void OnEnable()
    {
        // Deferred through Invoke so the label reads the selection on a later frame.
        Invoke("UpdateTextValues", 0.001f);
    }

    private void UpdateTextValues()
    {
        // One-based label: CurrentUnit 0 shows "Unit 1".
        unitText.text = "Unit " + (1 + MainMenuManager.CurrentUnit);
    }
}
