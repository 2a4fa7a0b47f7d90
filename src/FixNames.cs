using UnityEngine;

[ExecuteInEditMode]
public class FixNames : MonoBehaviour
{
    // Fix the name of the object. Replace " (1)" with nothing.
    void Awake()
    {
        // Only direct children are renamed, in edit mode too: "Word (1)" becomes "Word".
        foreach (Transform child in transform)
        {
            child.name = child.name.Replace(" (1)", "");
        }
    }
}
