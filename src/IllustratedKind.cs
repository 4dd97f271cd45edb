/// <summary>
/// The handbook's tabs.
/// </summary>
public enum IllustratedKind
{
    Tower,
    Enemy,
}
