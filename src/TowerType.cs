/// <summary>
/// Kind of hero, as the handbook filters them: single target, area, support.
/// </summary>
public enum TowerType
{
    Single = 0,
    Range = 1,
    Assist = 2,
}
