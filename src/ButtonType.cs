/// <summary>
/// The action a ButtonsController wires to its button.
/// </summary>
public enum ButtonType
{
    Back,
    Levels,
    GameLevel,
    Restart,
    Menu,
    Level,
    ColorChange,
    Sound,
    Music,
    ConsentShow,
    Reset
}
