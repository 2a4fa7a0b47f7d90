using UnityEngine;

/// <summary>
/// Turns the camera rig by rates in degrees per second: up and down about its own right axis, right and
/// left about the world's up axis, so the horizon stays level.
/// </summary>
public class BasicCameraRotation : MonoBehaviour
{
    public void RotateUpDown(float axis)
    {
        transform.RotateAround(transform.position, transform.right, -axis * Time.deltaTime);
    }

    public void RotateRightLeft(float axis)
    {
        transform.RotateAround(transform.position, Vector3.up, -axis * Time.deltaTime);
    }
}
