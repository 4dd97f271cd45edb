using Calratec;

/// <summary>
/// Follows changes to the player's data.
/// </summary>
public class CGameDataManager : ISingleton<CGameDataManager>
{
    //heroes whose shards now suffice to compose them
    public int CanComposeTowerNum_;

    /// <summary>
    /// After shards were added: counts the heroes that can now be composed.
    /// </summary>
    public void AddTowerChipHandleEvent()
    {
        CanComposeTowerNum_ = CGameData.Instance().GetTowerListCanDevelop(false);
    }
}
