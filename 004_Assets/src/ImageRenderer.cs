/*
 * UI Image that swaps its material for a private copy, so per-image material changes do not reach
 * other graphics using the same material. The copy is made once, either in Awake during play or on
 * first access of materialInstance. OnDestroy puts the original material back.
 */
using UnityEngine;

public class ImageRenderer : UnityEngine.UI.Image 
{
    private Material _material;
    private Material _materialInstance;

    public UnityEngine.Material materialInstance {
        get {
            InitMateralInstance();
            return _materialInstance;
        }
    }

    // Use this for initialization
    protected override void Awake () {
        
        base.Awake();

        // Skipped outside play mode so that editing does not replace the assigned material.
        if (Application.isPlaying) {
            InitMateralInstance();
        }
    }

    private void InitMateralInstance()
    {
        if (_materialInstance == null) {
            _material = material;
            _materialInstance = new Material(material);
            // The suffix marks the copy by name.
            _materialInstance.name += "_Instance";
            material = _materialInstance;
        }
    }
    
    protected override void OnDestroy()
    {
        if (Application.isPlaying && _material != null) {
            material = _material;
            
            _materialInstance = null;
        }
        
        base.OnDestroy();
    }
}
