/*
 * Records a pointer drag's press and release positions and sorts the direction into one of eight
 * 45-degree sectors. Everything is computed in the constructor, and the properties are read-only
 * after that.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Class containing direction/other info about user's swipe action
/// </summary>
public class SwipeData
{
    public SwipeData(PointerEventData eventData)
    {
        StartPoint = eventData.pressPosition;
        EndPoint = eventData.position;
        SetSwapDirection();
    }

    public SwipeDirectionType SwipeDirection { get; private set; }
    public Vector2 StartPoint { get; private set; }
    public Vector2 EndPoint { get; private set; }

    public float SwipeAngle { get; private set; }

    /// <summary>
    /// What direction the swipe was
    /// </summary>
    private void SetSwapDirection()
    {
        // If press and release coincide, the zero vector gives Atan2 of 0, an angle of 360, and
        // the Right direction.
        Vector2 dir = (EndPoint - StartPoint).normalized;

        // Atan2 gives -180 to 180 counterclockwise; negatives are moved to 0 to 360 and then
        // flipped to clockwise. Straight up (0,1) gives 90, then 270, which is Up; straight down
        // gives 90, which is Down.
        SwipeAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        if (SwipeAngle < 0)
        {
            SwipeAngle = 360 + SwipeAngle;
        }

        SwipeAngle = 360 - SwipeAngle;

        // Each sector is centred on a multiple of 45, and a boundary value takes the first sector
        // tested. Angles below 22.5 or above 337.5, including 360, fall through to Right.
        if (SwipeAngle >= 292.5f && SwipeAngle <= 337.5f)
        {
            SwipeDirection = SwipeDirectionType.UpRight;
        }
        else if (SwipeAngle >= 247.5f && SwipeAngle <= 292.5f)
        {
            SwipeDirection = SwipeDirectionType.Up;
        }
        else if (SwipeAngle >= 202.5f && SwipeAngle <= 247.5f)
        {
            SwipeDirection = SwipeDirectionType.UpLeft;
        }
        else if (SwipeAngle >= 157.5f && SwipeAngle <= 202.5f)
        {
            SwipeDirection = SwipeDirectionType.Left;
        }
        else if (SwipeAngle >= 112.5f && SwipeAngle <= 157.5f)
        {
            SwipeDirection = SwipeDirectionType.DownLeft;
        }
        else if (SwipeAngle >= 67.5f && SwipeAngle <= 112.5f)
        {
            SwipeDirection = SwipeDirectionType.Down;
        }
        else if (SwipeAngle >= 22.5f && SwipeAngle <= 67.5f)
        {
            SwipeDirection = SwipeDirectionType.DownRight;
        }
        else
        {
            SwipeDirection = SwipeDirectionType.Right;
        }
    }
}
