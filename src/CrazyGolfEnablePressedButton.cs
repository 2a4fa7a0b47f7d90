/*
 * Marks the selected player's button as pressed and shows the matching player object, then can put
 * the button's earlier sprite back. The button index is read from
 * CrazyGolfGameSceneScript.MyGamevars.Save.playerSelected on every call, so it must stay 0 or 1
 * and unchanged between the swap and the reset for the right button to be restored.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrazyGolfEnablePressedButton : MonoBehaviour
{
	public Button[] PlayerSelectionButtons = new Button[2];
	public GameObject player1;
	public GameObject player2;
	/// <summary>
	/// Sprite saved before the swap; ResetButtonSpriteToInitial writes it back.
	/// </summary>
	private Sprite normalImageSprite;

	public void StoreCurrentButtonPressedNormalImage()
    {
		normalImageSprite = PlayerSelectionButtons[CrazyGolfGameSceneScript.MyGamevars.Save.playerSelected].GetComponent<Image>().sprite;

	}

	public void ChangeImageSpriteToPressedSprite()
    {
        normalImageSprite = PlayerSelectionButtons[CrazyGolfGameSceneScript.MyGamevars.Save.playerSelected].GetComponent<Image>().sprite;

        PlayerSelectionButtons[CrazyGolfGameSceneScript.MyGamevars.Save.playerSelected].GetComponent<Image>().sprite = PlayerSelectionButtons[CrazyGolfGameSceneScript.MyGamevars.Save.playerSelected].spriteState.pressedSprite;
		// Index 0 shows player1; any other value shows player2.
		if (CrazyGolfGameSceneScript.MyGamevars.Save.playerSelected == 0)
		{
			player1.SetActive(true);
			player2.SetActive(false);
		}
		else
		{
			player1.SetActive(false);
			player2.SetActive(true);
		}
	}

	public void ResetButtonSpriteToInitial()
    {
		PlayerSelectionButtons[CrazyGolfGameSceneScript.MyGamevars.Save.playerSelected].GetComponent<Image>().sprite = normalImageSprite;
	}

}
