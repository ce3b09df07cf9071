/// <summary>
/// A room's turn about y in degrees.
/// </summary>
public enum Rotation
{
    _0 = 0,
    _90 = 90,
    _180 = 180,
    _270 = 270
}
