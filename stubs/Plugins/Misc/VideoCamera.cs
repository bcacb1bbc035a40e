// Stand-in for the device camera plug-in's VideoCamera (live camera picture behind the AR scene). Outside code, not rebuilt.
// This machine has no device camera, so Init reports failure.
using UnityEngine;

public class VideoCamera : MonoBehaviour
{
    public bool Init()
    {
        return false;
    }

    public void StopCamera()
    {
    }
}
