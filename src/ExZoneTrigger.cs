/*
 * Each time an object tagged Player enters the trigger, it asks LevelCheckExZoneCheck to check
 * zone CurrentExZone for the current level.
 */
using UnityEngine;

public class ExZoneTrigger : MonoBehaviour
{
    public LevelCheckExZoneCheck MyLevelCanvaInfoCheck;
    public int CurrentExZone;
    public GameObject CollectWordsWarning;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    bool firstCollision = true;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Only on the first entry, and only if a warning prefab is set, it spawns the warning
            // and disables player movement.
            if (firstCollision && CollectWordsWarning != null)
            {
                Instantiate(CollectWordsWarning);
                PlayerManagerInGame.MyVars.Player_.GetComponent<Platformer.PlayerController>().enabled = false;
                firstCollision = false;
            }
            MyLevelCanvaInfoCheck.ExEnterZoneCheck(MenuManager.MyVars.MyLevel, CurrentExZone);
        }


    }

}
