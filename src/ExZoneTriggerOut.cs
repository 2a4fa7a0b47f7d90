/*
 * When any collider leaves the trigger, it reports zone CurrentExZone for the current level;
 * ExManager.CloseEx sets this zone through the static instance.
 */
using UnityEngine;

public class ExZoneTriggerOut : MonoBehaviour
{
    public LevelCheckExZoneCheck MyLevelCanvaInfoCheck;
    public int CurrentExZone;
    public static ExZoneTriggerOut MyVars;

    private void Awake()
    {
        MyVars = this;
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void OnTriggerExit(Collider other)
    {
        MyLevelCanvaInfoCheck.ExOutZoneCheck(MenuManager.MyVars.MyLevel, CurrentExZone);

    }
}
