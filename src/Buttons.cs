/*
 * Shows the cursor while the pointer enters or presses this element, and on exit hides it unless
 * gun.exEnded is true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Buttons : MonoBehaviour , IPointerEnterHandler , IPointerExitHandler , IPointerDownHandler {

	public Gun gun;

	// Use this for initialization
	void Start () {
		
	}


	public void OnPointerEnter (PointerEventData eventData) 
	{

		Cursor.visible = true;
	}

	public void OnPointerExit (PointerEventData eventData) 
	{
		if (gun.exEnded == false)
		{
			Cursor.visible = false;
		}
		else
		{
			Cursor.visible = true;
		}

	}

	void IPointerDownHandler.OnPointerDown (PointerEventData eventData) 
	{
		Cursor.visible = true;
	}



}
