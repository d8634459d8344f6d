/// <summary>
/// A swipe's direction; None when the swipe is too short or too diagonal.
/// </summary>
public enum Direction
{
    Up,
    Down,
    Left,
    Right,
    None
}
