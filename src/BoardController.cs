using UnityEngine;

/// <summary>
/// Category board: takes tiles into its slots, which are every child except the one named "Canvas".
/// </summary>
public class BoardController : MonoBehaviour
{

    public int categoryId;

    Slot[] slots;

    void Start()
    {

        // A Canvas child, wherever it sits, is no slot, so slots are the other children in order.
        slots = new Slot[transform.Find("Canvas") != null ? transform.childCount-1 : transform.childCount];//count holder its child
        int slotIndex = 0;

        for (int i = 0; i < transform.childCount; i++)
        {

            if (transform.GetChild(i).gameObject.name != "Canvas")
                slots[slotIndex++] = transform.GetChild(i).GetComponent<Slot>();
        }
        SetTileIds();
    }

    //Cheks whether a given tile can be placed on this category
    //If true, outputs slot and returns correct position vector 
    public Vector3 SetTile(TileController tile,out Slot slot)
    {
        Slot availableSlot = GetAvailableSlot();
        
        if (availableSlot == null)
        {
            slot = null;
            // positiveInfinity together with a null slot means the board is full.
            return Vector3.positiveInfinity;
        }
        slot = availableSlot;
        return availableSlot.transform.position;
    }

    void SetTileIds()
    {
        foreach (Transform slot in transform)
        {
            if(slot.gameObject.name!="Canvas")
                slot.GetComponent<Slot>().SetCorrectId(categoryId);
        }
    }

    Slot GetAvailableSlot()
    {
        foreach (var slot in slots)
        {
            if (!slot.IsInUse())
                return slot;
        }
        return null;
    }
}
