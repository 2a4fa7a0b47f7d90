// Stand-in for the Cinemachine plug-in (not its code): virtual cameras keep what they follow and their framing.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    /// <summary>A stage of a virtual camera's pipeline; here a plain object that keeps its settings.</summary>
    public partial class CinemachineComponentBase
    {
    }

    public partial class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_ScreenY = 0.5f;
    }

    public partial class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
        public Transform LookAt;
        readonly List<CinemachineComponentBase> pipeline = new List<CinemachineComponentBase> { new CinemachineFramingTransposer() };

        /// <summary>The camera's body stage of the given kind (a framing transposer by default).</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            foreach (CinemachineComponentBase c in pipeline)
            {
                if (c is T t) return t;
            }
            return null;
        }
    }
}
