// Stand-in for Unity's AudioMixer (UnityEngine.Audio; not Unity's code): it keeps its exposed float parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        /// <summary>False when the name is not exposed; the stand-in exposes every name set once.</summary>
        public bool SetFloat(string name, float value)
        {
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    }
}
