/// <summary>
/// Eight 45° sectors a swipe is sorted into.
/// </summary>
public enum SwipeDirectionType
{
    Right,
    UpRight,
    Up,
    UpLeft,
    Left,
    DownLeft,
    Down,
    DownRight
}
