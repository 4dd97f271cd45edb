/// <summary>
/// One task of the battle; isComplete_ is 2 once it is done.
/// </summary>
public class CSceneTaskProgress
{
    public int isComplete_;
}
