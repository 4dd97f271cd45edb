using Calratec;

/// <summary>
/// The map and the level chosen on the scene map.
/// </summary>
public class CSystemChoseSceneDataManager : ISingleton<CSystemChoseSceneDataManager>
{
    //the chosen level's id in the scene table
    public int ChoseLevelId_ = 1;

    /// <summary>
    /// Chooses a map by its zero-based index.
    /// </summary>
    public void SetChoseSceneId(int index)
    {
        CGameData.Instance().ChoseSceneId_ = index;
    }

    /// <summary>
    /// Chooses the level at a zero-based index of the chosen map.
    /// </summary>
    public void OnChoseSceneItem(int index)
    {
        ChoseLevelId_ = CMapConfig.Instance().GetMapByItemID(CGameData.Instance().GetChoseSceneId() + 1).LevelList_[index];
    }
}
