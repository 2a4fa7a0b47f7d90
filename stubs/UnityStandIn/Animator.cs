// Stand-in for Unity's Animator (not Unity's code): no clips; it keeps the parameters, the triggers set and the
// state played, whose normalized time runs one unit a second.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Always 1 in this stub; Unity gives the state's length in seconds.
        /// </summary>
        public float length => 1;
        public bool IsName(string n) => name == n || (name != null && name.EndsWith("." + n));
    }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        string state;
        float stateStart;

        public float speed = 1;
        public AnimatorCullingMode cullingMode;

        public string CurrentState => state;

        public void Play(string stateName) => Play(stateName, -1, 0);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            stateStart = Time.time - normalizedTime;
        }

        /// <summary>
        /// Only recorded in this stub; in Unity a trigger can start a transition.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { name = state, normalizedTime = (Time.time - stateStart) * speed };
        }
    }
}
