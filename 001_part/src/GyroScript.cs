/*
 * Enables the device gyroscope in Awake when the hardware reports one. GetRotation returns the
 * attitude turned 180 degrees about z, or identity without a gyro.
 */
using UnityEngine;

public class GyroScript : MonoBehaviour
{
    public static bool enableGyro;

    public void Awake()
    {
        enableGyro = SystemInfo.supportsGyroscope;
        if (enableGyro)
        {
            Input.gyro.enabled = true;
        }
    }

    public Quaternion GetRotation()
    {
        if (enableGyro)
        {
            //For Platform-independency, just rotate along the z axis
            return Input.gyro.attitude * new Quaternion(0, 0, 1, 0);

        }
        else
        {
            return Quaternion.identity;
        }
    }
}
