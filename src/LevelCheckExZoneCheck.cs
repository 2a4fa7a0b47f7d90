/*
 * Shows and hides per-level extra-info objects. Awake publishes the instance through the static
 * MyVars. Start maps keys 0 to 6 to the seven per-level arrays and turns on the intro canvas for
 * MenuManager's current level. Other scripts then call the enter and exit methods with a level and
 * an object index.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelCheckExZoneCheck : MonoBehaviour
{
    public static LevelCheckExZoneCheck MyVars;
    public Dictionary<int, GameObject[]> MyCurrentExInfo = new Dictionary<int, GameObject[]>();
    public GameObject[] CanvasExtraInfoAnaLvl;
    public GameObject[] CanvasEx_lvl_01;
    public GameObject[] CanvasEx_lvl_02;
    public GameObject[] CanvasEx_lvl_03;
    public GameObject[] CanvasEx_lvl_04;
    public GameObject[] CanvasEx_lvl_05;
    public GameObject[] CanvasEx_lvl_06;
    public GameObject[] CanvasEx_lvl_07;

    public GameObject[][] MyTest = new GameObject[6][];

    void Start()
    {
        MyCurrentExInfo.Add(0, CanvasEx_lvl_01);
        MyCurrentExInfo.Add(1, CanvasEx_lvl_02);
        MyCurrentExInfo.Add(2, CanvasEx_lvl_03);
        MyCurrentExInfo.Add(3, CanvasEx_lvl_04);
        MyCurrentExInfo.Add(4, CanvasEx_lvl_05);
        MyCurrentExInfo.Add(5, CanvasEx_lvl_06);
        MyCurrentExInfo.Add(6, CanvasEx_lvl_07);


        CanvasExtraInfoAnaLvl[MenuManager.MyVars.MyLevel].SetActive(true);
    }

    void Awake()
    {
        MyVars = this;
    }

    void Update()
    {

    }

    public void ExEnterZoneCheck(int Clvl, int Cex)
    {
        // Clvl must be a key added in Start (0 to 6), so a call before Start or with another level
        // throws. Cex indexes that level's array, e.g. (1, 2) switches the third object of
        // CanvasEx_lvl_02.
        MyCurrentExInfo[Clvl][Cex].SetActive(true);
        print("CurrentZone EX Start" + Cex);
    }

    public void ExOutZoneCheck(int Clvl, int Cex)
    {
        MyCurrentExInfo[Clvl][Cex].SetActive(false);
        print("CurrentZone EX end" + Cex);
    }
}
