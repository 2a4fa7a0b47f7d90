/*
 * Shows a hover popup while a 3D item is hovered and hides it on exit; selecting an item
 * deactivates that item's GameObject.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class RawInteraction : MonoBehaviour
{
    public GameObject PopUpHover;
    public void OnHoverEnter(Transform t)
    {
        print("3D ITEM HOVERenter");
        PopUpHover.SetActive(true);
    }
    public void OnHoverExit(Transform t)
    {
        print("3D ITEM HOVERexit");
        PopUpHover.SetActive(false);
    }
    public void OnSelected(Transform t)
    {
        t.gameObject.SetActive(false);
    }
}
