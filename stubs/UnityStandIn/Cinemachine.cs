// Stand-in for the Cinemachine plug-in (not its code): virtual cameras keep what they follow and look at, and
// their framing component keeps its screen position. Nothing moves the real camera.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_ScreenX = 0.5f;
        public float m_ScreenY = 0.5f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
        public Transform LookAt;
        public int Priority = 10;

        /// <summary>The pipeline component of that type on the camera's object, added when missing.</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponent<T>() ?? gameObject.AddComponent<T>();
        }
    }
}
