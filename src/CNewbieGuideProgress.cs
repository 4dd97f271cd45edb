/// <summary>
/// How far the player is in the newbie guide.
/// </summary>
public class CNewbieGuideProgress
{
    public bool IsOverNewbieGuide;
}
