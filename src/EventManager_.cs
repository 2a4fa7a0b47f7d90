/*
 * Flips the InputMousedown object between active and inactive on each OnMouseDown call.
 */
using UnityEngine;

public class EventManager_ : MonoBehaviour
{
    public GameObject InputMousedown;

    private void Start()
    {
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
        }
    }

    public void OnMouseDown()
    {
        if (InputMousedown.activeSelf)
            InputMousedown.SetActive(false);
        else
            InputMousedown.SetActive(true);
        print("mousedown");
    }
}
