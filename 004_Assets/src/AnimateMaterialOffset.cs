/*
 * Scrolls a material's _OffsetX and _OffsetY properties by _speed units per second. It works on a
 * copy of the Image's material, or else the SpriteRenderer's, so other users of the original
 * material are unaffected.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimateMaterialOffset : MonoBehaviour
{
    [SerializeField] private Image _image;
    [SerializeField] private SpriteRenderer _spriteRenderer;
    [SerializeField] private Vector2 _speed;

    private Material _material;
    private Vector2 _offset;

    void Start()
    {
        if (_image != null)
        {
            _material = new Material(_image.material);
            _image.material = _material;
        }
        else if (_spriteRenderer != null)
        {
            _material = new Material(_spriteRenderer.material);
            _spriteRenderer.material = _material;
        }
    }

    void Update()
    {
        // With neither renderer set there is nothing to animate.
        if (_material == null)
            return;

        CalculateOffset();

        _material.SetFloat("_OffsetX", _offset.x);
        _material.SetFloat("_OffsetY", _offset.y);
    }

    private void CalculateOffset()
    {
        _offset += _speed * Time.deltaTime;

        // Wraps by one unit per frame, so 1.05 becomes 0.05 and -0.1 becomes 0.9.
        _offset.x = _offset.x < 0 ? _offset.x += 1 : _offset.x > 1 ? _offset.x -= 1 : _offset.x;
        _offset.y = _offset.y < 0 ? _offset.y += 1 : _offset.y > 1 ? _offset.y -= 1 : _offset.y;
    }
}
