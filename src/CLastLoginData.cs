/// <summary>
/// The last sign-in: the user id (0 when there is none) and whether it went through NetEase.
/// </summary>
public class CLastLoginData
{
    public long UserID;
    public bool IsLoginNetEase;
}
