/*
 * Opens the example popup for the row containing this button, taking the row as its parent and
 * AddWords as its grandparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExampleBtnOnClick : MonoBehaviour {
    private void Start() {
        GetComponent<Button>().onClick.AddListener(OnExampleClick);
    }

    private void OnExampleClick() {
        transform.parent.parent.GetComponent<AddWords>().ShowPopUp(transform.parent.gameObject);
    }
}
