/*
 * Applies the fog colour, start distance and end distance for the current level, read from
 * MenuManager.MyVars.MyLevel, and then switches fog on.
 */
using UnityEngine;


public class FogSettings : MonoBehaviour
{
    Color32[] MyFogColors = new Color32[7] {new Color32(239, 198, 141, 255), new Color32(0, 1, 0, 1), new Color32(0, 1, 0,1), new Color32(0, 1, 0,1), new Color32(0, 1, 0,1), new Color32(0, 1, 0,1), new Color32(0, 1, 0,1) };
    int[] MyFogStartDis = new int[7] {-25, -25, -25, -25, -25, -25,-25 };
    int[] MyFogEndDis = new int[7]  {365,  365, 365,365,365, 365, 365 };

    // Start is called before the first frame update
    void Start()
    {
        // The tables hold seven entries, so MyLevel must lie in 0 to 6; level 0 has its own colour
        // while the rest share one.
        RenderSettings.fogColor = MyFogColors[MenuManager.MyVars.MyLevel];
        RenderSettings.fogStartDistance = MyFogStartDis[MenuManager.MyVars.MyLevel];
        RenderSettings.fogEndDistance = MyFogEndDis[MenuManager.MyVars.MyLevel];
        RenderSettings.fog = true;
    }

    // Update is called once per frame
    void Update()
    {
        
        
    }
}
