/// <summary>
/// The moments at which a step of the newbie guide can start.
/// </summary>
public enum GuideModelTriggerType
{
    SelectTower_Choice,
    Settlement_Complete,
    Settlement_TSLevel,
}
