/// <summary>
/// What a unit on the board is; Cell is the default.
/// </summary>
public enum CellType
{
    Cell,
    Fill,
    Player,
    Target
}
