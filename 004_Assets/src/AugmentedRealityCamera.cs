/*
 * Turns its object to follow the device gyroscope. Init records a heading-only calibration from
 * the current attitude and the object's current yaw, builds a reference rotation from them, then
 * switches the gyro on and reports whether it is usable. Each Update blends the transform toward
 * the calibrated attitude, converted to Unity's frame, with the starting yaw applied on top.
 * DetachGyro stops the following.
 */
using UnityEngine;

public class AugmentedRealityCamera : MonoBehaviour
{
    /// <summary>
    /// Each frame the rotation moves 20% of the remaining angle toward the gyro target, which damps
    /// sensor jitter.
    /// </summary>
    private const float lowPassFilterFactor = 0.2f;

    private bool _isInit;
    private bool gyroEnabled = true;
    private Quaternion cameraBase = Quaternion.identity;
    private Quaternion calibration = Quaternion.identity;
    private Quaternion baseOrientation = Quaternion.Euler(90, 0, 0);
    private Quaternion baseOrientationRotationFix = Quaternion.identity;
    private Quaternion referanceRotation = Quaternion.identity;

    public bool Init()
    {
        AttachGyro();
        Input.gyro.enabled = true;
        // Init succeeds only if the gyro reports enabled and the device has one.
        _isInit = Input.gyro.enabled && SystemInfo.supportsGyroscope;
        return _isInit;
    }

    protected void Update()
    {
        if (!gyroEnabled)
            return;
        transform.rotation = Quaternion.Slerp(transform.rotation, cameraBase * (ConvertRotation(referanceRotation * Input.gyro.attitude)), lowPassFilterFactor);
    }

    private void AttachGyro()
    {
        gyroEnabled = true;
        UpdateCalibration(true);
        UpdateCameraBaseRotation(true);
        RecalculateReferenceRotation();
    }

    public void DetachGyro()
    {
        gyroEnabled = false;
    }

    private void UpdateCalibration(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            var fw = (Input.gyro.attitude) * (-Vector3.forward);
            // Dropping z keeps only the heading part of the device's forward direction. A
            // direction with no horizontal part falls back to identity.
            fw.z = 0;
            if (fw == Vector3.zero)
            {
                calibration = Quaternion.identity;
            }
            else
            {
                calibration = (Quaternion.FromToRotation(baseOrientationRotationFix * Vector3.up, fw));
            }
        }
        else
        {
            calibration = Input.gyro.attitude;
        }
    }

    private void UpdateCameraBaseRotation(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            var fw = transform.forward;
            // Zeroing y keeps only the object's yaw, so its starting pitch and roll are discarded.
            fw.y = 0;
            if (fw == Vector3.zero)
            {
                cameraBase = Quaternion.identity;
            }
            else
            {
                cameraBase = Quaternion.FromToRotation(Vector3.forward, fw);
            }
        }
        else
        {
            cameraBase = transform.rotation;
        }
    }

    private static Quaternion ConvertRotation(Quaternion q)
    {
        // Negating z and w turns the gyroscope's right-handed rotation into Unity's left-handed
        // one.
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    private void RecalculateReferenceRotation()
    {
        // Update multiplies this on the left of the live attitude. That undoes the 90° x-axis base
        // orientation and the captured calibration.
        referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
    }
}
