using UnityEngine;

/// <summary>
/// The adventure's progress kept across its scenes for the whole run: the level, the chosen
/// character, the exercise reached, coins and ammo, the completed levels and each exercise's score
/// and total by level.
/// </summary>
public class SaveMyData : MonoBehaviour
{
    public static SaveMyData MyVars;
    public bool LevelLoadedOnce;
    public bool MenuLoadedOnce;
    public int CurentPlayer;
    public int CurrentEx;
    public int MyLeveLSave;
    public int Coins;
    public int MySaveAmmo;
    public bool[] LevelsCompleted = new bool[7];
    public int[][] MyScoreAnaLvl = NewTable();
    public int[][] MyTotalAnaLvl = NewTable();

    /// <summary>
    /// One row a level (7), one entry an exercise of the level.
    /// </summary>
    static int[][] NewTable()
    {
        int[][] table = new int[7][];
        for (int i = 0; i < table.Length; i++)
        {
            table[i] = new int[10];
        }
        return table;
    }

    void Awake()
    {
        // The first one stays for the whole run; a copy in a reloaded scene removes itself.
        if (MyVars != null && MyVars != this)
        {
            Destroy(gameObject);
            return;
        }
        MyVars = this;
        DontDestroyOnLoad(gameObject);
    }
}
