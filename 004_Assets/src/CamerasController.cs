/*
 * Polls Camera.main each frame and raises OnCameraChange, with null data, whenever the main camera
 * differs from the one last seen.
 */
using JaltaBex.Client;
using UnityEngine;

public class CamerasController : MonoBehaviour
{
    private Camera _mainCamera;

    public event EventListener OnCameraChange = (a, b) => { }; 

    
    private void Awake()
    {
    }

    private void Update()
    {
        if (_mainCamera != Camera.main)
        {
            _mainCamera = Camera.main;
            OnCameraChange.Invoke(this, null);
        }
    }
}
