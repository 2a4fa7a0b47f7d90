/*
 * Drives a chapter selection menu: clicking a chapter button disables that button and re-enables
 * the others, shows its title, text and image, and records its index so that OnLoadUI later opens
 * the matching scene. The other load methods open fixed scenes.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.UI; using DG.Tweening; using UnityEngine.SceneManagement;

public class MainMenuInteraction : MonoBehaviour
{
    public int Qindex;
    public Text MyChapter;
    public Text MyChapterInfo;
    public GameObject[] MyChapterBtns;
    public Sprite[] MyChapterImgs;
    public Image MyChapterImg;

    public string[] MyChapter01Information = { "Information extra about specific place on unit1 about chapter 1", "Information extra about specific place on unit1 about chapter 2", "Information extra about specific place on unit1 about chapter 3" };
    
    private void PrepareChapterInfo()
    {
    }

    public void OnChapterBtnClick(int CurrentButtonIndex)
    {
        
        // Only the first three buttons are reset, so MyChapterBtns needs at least three entries.
        for(int i = 0; i < 3; i++)
            MyChapterBtns[i].GetComponent<Button>().interactable = true;

        MyChapterBtns[CurrentButtonIndex].GetComponent<Button>().interactable = false;
        // The displayed number is one-based, so index 0 shows "Tour 1".
        MyChapter.text = "Tour " + (CurrentButtonIndex+1);
        MyChapterInfo.text = MyChapter01Information[CurrentButtonIndex];
        MyChapterImg.sprite = MyChapterImgs[CurrentButtonIndex];
        
        Qindex = CurrentButtonIndex;
    }

    public void OnLoadUI()
    {
        // The zero-based index is used as is, so index 2 loads "Chapter_2" even though the menu
        // showed "Tour 3".
        SceneManager.LoadScene(("Chapter_"+Qindex).ToString());
    }
    public void OnLoadRaw()
    {
        SceneManager.LoadScene(("main"));
    }
    public void OnLoadEvent()
    {
        SceneManager.LoadScene(("selection_physics"));
    }
    public void OnLoadAllInOne()
    {
        SceneManager.LoadScene(("selection_all"));
    }
}
