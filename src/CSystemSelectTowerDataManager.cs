using System.Collections.Generic;
using Calratec;

/// <summary>
/// The hero selection for the chosen level: the required heroes, the picked ones, and the team
/// kept from the last battle.
/// </summary>
public class CSystemSelectTowerDataManager : ISingleton<CSystemSelectTowerDataManager>
{
    public List<int> SelectTowerList = new List<int>();     //picked heroes, without the required ones
    public List<int> MustTowerList = new List<int>();       //required heroes, in slot order
    public List<int> OldTowerList = new List<int>();        //the kept team, picked again on opening
    public bool isCanSelectTower = true;

    private CSceneData SceneData_;

    /// <summary>
    /// Takes the level chosen on the scene map.
    /// </summary>
    public void InitData()
    {
        SceneData_ = CSceneDataConfig.Instance().GetSceneByScenId(ISingleton<CSystemChoseSceneDataManager>.Instance().ChoseLevelId_);
        isCanSelectTower = true;
    }

    public CSceneData GetSceneData()
    {
        return SceneData_;
    }

    public int GetSceneNumber()
    {
        return SceneData_.SceneID;
    }

    public int GetLevelNumber()
    {
        return SceneData_.Level;
    }

    public CLevelProcess GetLevelProcess()
    {
        return CGameData.Instance().GetSceneProgress().GetLevelProgress(SceneData_.SceneID - 1, SceneData_.Level - 1);
    }

    /// <summary>
    /// Heroes in the team, the required ones included.
    /// </summary>
    public int GetSelectTowerNum()
    {
        return MustTowerList.Count + SelectTowerList.Count;
    }

    public bool isSelectedOver()
    {
        return GetSelectTowerNum() >= SceneData_.MaxTower;
    }

    /// <summary>
    /// A copy of the team: the required heroes, then the picked ones.
    /// </summary>
    public List<int> GetSelectTowerList()
    {
        List<int> list = new List<int>(MustTowerList);
        list.AddRange(SelectTowerList);
        return list;
    }

    /// <summary>
    /// Keeps a copy of the team to pick again; null keeps none.
    /// </summary>
    public void SetSelectTowerList(List<int> list)
    {
        OldTowerList = list == null ? new List<int>() : new List<int>(list);
    }

    public void AddSelectTower(int id)
    {
        isCanSelectTower = false;
        if (!SelectTowerList.Contains(id) && !MustTowerList.Contains(id))
        {
            SelectTowerList.Add(id);
        }
    }

    public void RemoveSelectTower(int id)
    {
        SelectTowerList.Remove(id);
    }
}
