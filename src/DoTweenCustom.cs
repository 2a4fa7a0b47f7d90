using UnityEngine;

/// <summary>
/// The zeppelin's path on the map: one point a level, which the zeppelin flies to.
/// </summary>
public class DoTweenCustom : MonoBehaviour
{
    public GameObject[] MyLevelPoints;
}
