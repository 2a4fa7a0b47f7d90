/*
 * Event carrying the cell that was clicked or dropped on.
 */
namespace lib
{
    using UnityEngine;
    public class LetterClickEvent : CustomEvent
    {
        public GameObject target { get; set; }
    }
}
