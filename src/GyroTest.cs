/*
 * Rotates this object by the device gyroscope's attitude relative to a reference attitude, which
 * is re-captured on any touch, and draws the angles as debug labels.
 */
using UnityEngine;

public class GyroTest : MonoBehaviour
{
    private Quaternion origin = Quaternion.identity;

    private void Start()
    {
        Input.gyro.enabled = true;
        origin = Input.gyro.attitude;
    }

    private void Update()
    {
        // The origin is also re-sampled every frame while it still equals identity.
        if (Input.touchCount > 0 || origin == Quaternion.identity)
            origin = Input.gyro.attitude;
        transform.localRotation = Quaternion.Inverse(origin) * Input.gyro.attitude;
    }

    private void OnGUI()
    {
        GUILayout.Label(origin.eulerAngles + " <- origin");
        GUILayout.Label(Input.gyro.attitude.eulerAngles + " <- gyro");
        GUILayout.Label(Quaternion.Inverse(Input.gyro.attitude).eulerAngles + " <- inv gyro");
        GUILayout.Label(transform.localRotation.eulerAngles + " <- localRotation");
    }
}
