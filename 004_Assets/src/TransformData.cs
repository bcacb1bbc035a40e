/*
 * A plain mutable holder for a position, a rotation and a scale, set by the constructor and read
 * or replaced through properties. Vector3 is a struct, so values are copied in and out.
 */
using UnityEngine;

public class TransformData
{
    private Vector3 _position;
    private Vector3 _rotation;
    private Vector3 _scale;

    public TransformData(Vector3 position, Vector3 rotation, Vector3 scale)
    {
        _position = position;
        _rotation = rotation;
        _scale = scale;
    }

    public Vector3 position
    {
        get { return _position; }
        set { _position = value; }
    }

    public Vector3 rotation
    {
        get { return _rotation; }
        set { _rotation = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }
} 
