/// <summary>
/// A room's doors. Rotating by one place turns each door a quarter clockwise, Left back to Up.
/// </summary>
[System.Flags]
public enum Direction
{
    None = 0,
    Up = 1,
    Right = 2,
    Down = 4,
    Left = 8
}
