/*
 * Defines the per-unit menu asset, created from the editor's "MenuInfo" menu; the menu and video
 * panel read its titles and sprites by chapter index, and the main menu writes its download flags
 * from PlayerPrefsX at runtime.
 */
using UnityEngine;

public class MakeScriptableObject 
{


}

[CreateAssetMenu(fileName = "MenuScriptObj", menuName = "MenuInfo")]
[System.Serializable]
public class MenuScriptObj : ScriptableObject
{
    public int UnitNumber;
    public bool UnitDownloaded;
    public bool[] Chapter = new bool[3];
    public int[] totalTracksAnaChapter;

    [Multiline]
    public string[] TitleChapter;
    public string[] TitleTours;
    public Sprite[] SpriteImgs;
    public Sprite[] SpriteImgsInVideo;

    



}
