/// <summary>
/// The handbook's filters: all heroes or one kind of them, and the three kinds of enemies.
/// </summary>
public enum IllustratedType
{
    All,
    Single,
    Range,
    Assist,
    Normal,
    Elite,
    Boss,
}
