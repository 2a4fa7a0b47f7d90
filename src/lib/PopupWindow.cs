using UnityEngine;

namespace lib
{
    /// <summary>
    /// An information popup; the loaders keep a field of this type.
    /// </summary>
    public class PopupWindow : MonoBehaviour
    {
    }
}
