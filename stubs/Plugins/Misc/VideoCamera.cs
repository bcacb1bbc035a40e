// Stand-in for the device camera plug-in's VideoCamera (live camera picture behind the AR scene). Outside code, not rebuilt.
// This machine has no device camera, so Init reports failure unless a test sets Available.
using UnityEngine;

public class VideoCamera : MonoBehaviour
{
    /// <summary>Stand-in switch: a test may pretend the device has a camera.</summary>
    public static bool Available;

    static VideoCamera()
    {
        EngineLoop.Resetting += () => Available = false;
    }

    public bool Init()
    {
        return Available;
    }

    public void StopCamera()
    {
    }
}
