using UnityEngine;

namespace lib
{
    /// <summary>
    /// The gem under a word-search letter: grey until the letter is found, then coloured.
    /// </summary>
    public class Gem : MonoBehaviour
    {
        public Sprite colorGem;
        public Sprite greyGem;
    }
}
