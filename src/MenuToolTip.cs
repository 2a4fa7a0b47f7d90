using UnityEngine;

/// <summary>
/// The map's tooltip: the level the zeppelin flies to, its continent and whether it is completed.
/// </summary>
public class MenuToolTip : MonoBehaviour
{
    public static MenuToolTip MyVars;

    void Awake()
    {
        MyVars = this;
    }

    public void ToolTipUpdate()
    {
        int level = MenuManager.MyVars.MyLevel;
        MenuManager.MyVars.CalculateCurrentInfo(level, SaveMyData.MyVars.LevelsCompleted[level] ? 1 : 0);
    }
}
