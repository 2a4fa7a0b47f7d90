// Stand-in for Unity's Animator (not Unity's code), continued: states played by their name hash.
namespace UnityEngine
{
    public partial class Animator
    {
        /// <summary>The state's name hash stands for its name; 0 is the layer's default state.</summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0) => Play(stateNameHash.ToString(), layer, normalizedTime);
    }
}
