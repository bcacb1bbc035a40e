// Stand-in for the Camera Filter Pack plug-in's radial blur effect. Outside code, not rebuilt; keeps its setting only.
using UnityEngine;

public class CameraFilterPack_Blur_Radial_Fast : MonoBehaviour
{
    public float Intensity = 0.05f;
}
