using Calratec;

/// <summary>
/// The newbie guide's state: the guide window itself is not part of these scripts.
/// </summary>
public class CSystemNewbieGuideDataManager : ISingleton<CSystemNewbieGuideDataManager>
{
    public GuideModelTriggerType CurTrigger_;

    /// <summary>
    /// Starts the guide step of that trigger while the guide is not over; false when none starts.
    /// </summary>
    public bool InitNewbieGuide(GuideModelTriggerType trigger)
    {
        if (CGameData.Instance().GetNewbieGuideProgress().IsOverNewbieGuide)
        {
            return false;
        }
        CurTrigger_ = trigger;
        return true;
    }
}
