/*
 * Event carrying a clue number: from 1 upward it indexes CrossWord's word list, and negative
 * values clear the selection.
 */
using UnityEngine;

namespace lib
{
    public class NumClickEvent : CustomEvent
    {
        public int number { get; set; }
    }
}
