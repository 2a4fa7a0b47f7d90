// Stand-in for a perspective Camera's projection (not Unity's code): the screen spans the camera's vertical field of
// view and its width the same angle scaled by the screen's aspect, looking along the camera's facing.
using System;

namespace UnityEngine
{
    public partial class Camera
    {
        float TanHalfView => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        /// <summary>From the near plane through the screen point.</summary>
        Ray PerspectiveRay(Vector3 p)
        {
            var local = new Vector3((2 * p.x / Screen.width - 1) * TanHalfView * Aspect, (2 * p.y / Screen.height - 1) * TanHalfView, 1);
            Vector3 direction = transform.rotation * local;
            return new Ray(transform.position + direction * nearClipPlane, direction);
        }

        /// <summary>Pixels from the bottom left, and z the depth in front of the camera.</summary>
        Vector3 PerspectiveScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / local.z / (TanHalfView * Aspect) + 1) * Screen.width / 2, (local.y / local.z / TanHalfView + 1) * Screen.height / 2, local.z);
        }
    }
}
