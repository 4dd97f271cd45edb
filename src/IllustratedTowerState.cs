/// <summary>
/// A hero's state in the handbook. The value leads each cell's name, so the grid lists heroes that
/// can be composed first, then those that can rise a star, owned, collecting and unknown ones.
/// </summary>
public enum IllustratedTowerState
{
    None = 0,
    Compose = 1,
    Advanced = 2,
    Possess = 3,
    Collect = 4,
    UnKnown = 5,
}
