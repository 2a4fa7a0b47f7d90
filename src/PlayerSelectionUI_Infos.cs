using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character choice's info panel: the name of the character chosen.
/// </summary>
public class PlayerSelectionUI_Infos : MonoBehaviour
{
    public Text PlayerName;
    public string[] PlayerNames = { "Daniel", "Vicky" };

    public void UpdateInfos(int player)
    {
        PlayerName.text = PlayerNames[player];
    }
}
