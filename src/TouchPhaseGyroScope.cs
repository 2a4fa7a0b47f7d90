/*
 * On a phone, turns the camera from gyroscope rotation rates: Awake enables the gyro when phone
 * mode is on and the device supports it, and each frame the x and y rates, with small values set
 * to zero and scaled by 50, are passed to BasicCameraRotation.
 */
using UnityEngine;
using UnityEngine.UI;
using LowPolyWater;
using DigitalRuby.WeatherMaker;
using UnityEngine.XR;
using DigitalRuby.LowPolyWater;



public class TouchPhaseGyroScope : MonoBehaviour
{
    public static TouchPhaseGyroScope MyVars;

    public BasicCameraRotation BasicCameraRotation_;

    private float x;
    private float y;

    public GameObject PlayerT;

    private Gyroscope gyro;
    public bool gyroEnabled;

    private readonly float sensitivity = 50f;

    // Start is called before the first frame update
    void Start()
    { 
    }

    float FilterGyroValues(float axis)
    {
        // A dead zone: rates from -0.1 to 0.1 become 0 so that sensor noise does not drift the
        // camera, while 0.3 passes through and gives 15 after scaling.
        if (axis < -0.1 || axis > 0.1)
        {
            return axis;
        } else
        {
            return 0;
        }
    }

    void GyroRotation()
    {
        x = Input.gyro.rotationRate.x;
        y = Input.gyro.rotationRate.y;
        BasicCameraRotation_.RotateUpDown(FilterGyroValues(x) * sensitivity);
        BasicCameraRotation_.RotateRightLeft(FilterGyroValues(y) * sensitivity);
       
    }

    private bool EnableGyro()
    {
        if (SystemInfo.supportsGyroscope)
        {
            gyro = Input.gyro;
            gyro.enabled = true;

            return true;
        }

        return false;
    }

    private void Awake()
    {
        MyVars = this;
        // The gyro is enabled only here, so turning OnPhone on after Awake leaves gyroEnabled
        // false.
        if (VRToggle.OnPhone && SystemInfo.supportsGyroscope)
        {
            gyroEnabled = EnableGyro();
        }
    }

    
    // Update is called once per frame
    void Update()
    {
        if (VRToggle.OnPhone == true)
        {
            if (gyroEnabled)
            {
                GyroRotation();
            }
           
        }
    }
}
