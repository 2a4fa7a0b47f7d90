using UnityEngine;

/// <summary>
/// One per unit object: its tours (chapters), each holding a PartManager with the tour's parts.
/// </summary>
public class TourManager : MonoBehaviour
{
    public GameObject[] MyTours;
}
