/*
 * Resizes this sprite each frame to fill the scene bounds from Catalogue.bounds and centres it on
 * them, optionally keeping the texture's aspect ratio.
 */
using UnityEngine;
using Assets.Match3.Scripts;
using Assets.Match3.Scripts.Utilities;

public class BoundAdjuster : MonoBehaviour
{
    public bool letterBox;

    private SceneBounds _bounds;
    private SpriteRenderer _sprite;
    private Transform _transform;
    private float _defaultRatio;

    /// <summary>
    /// Needs a SpriteRenderer; sliced draw mode lets the size property set the drawn size, and
    /// scale is reset to one so that size is not scaled again.
    /// </summary>
    private void Awake()
    {
        _sprite = gameObject.GetComponent<SpriteRenderer>();
        if (_sprite == null)
        {
            throw (new System.Exception("SpriteRenderer has not been found."));
        }

        _sprite.tileMode = SpriteTileMode.Adaptive;
        _sprite.drawMode = SpriteDrawMode.Sliced;

        _transform = gameObject.transform;
        _transform.localScale = Vector3.one;

        Rect textureRect = _sprite.sprite.textureRect;
        // Aspect ratio of the sprite's texture rect, used by letterBox.
        _defaultRatio = textureRect.width / textureRect.height;
    }

    void Update()
    {
        // Bounds may not exist yet, so they are looked up each frame until available.
        if (_bounds == null)
        {
            _bounds = Catalogue.bounds;
        }

        if (_bounds == null)
        {
            return;
        }

        // Rect is a struct, so shift keeps the original bounds while bounder is resized.
        Rect shift, bounder = shift = _bounds.bounds;

        // letterBox grows one side to keep the texture ratio so the sprite covers the bounds.
        // Example: with ratio 1.5, bounds of 20x10 (ratio 2) give a height of 13.33, and bounds of
        // 10x10 give a width of 15.
        if (letterBox)
        {
            float ratio = bounder.width / bounder.height;
            
            if ( ratio > _defaultRatio )
            {
                bounder.height = bounder.width / _defaultRatio;
            }
            else
            {
                bounder.width = bounder.height * _defaultRatio;
            }
        }

        _sprite.size = new Vector2(bounder.width, bounder.height);
        // Centres on the original bounds and keeps the current z.
        _transform.position = new Vector3(shift.x + shift.width / 2, shift.y + shift.height / 2, transform.position.z);
    }
}
