using System.Collections.Generic;
using Calratec;

/// <summary>
/// The player's progress on every map of the map table.
/// </summary>
public class CPlayerSceneProgress
{
    public List<CSceneProgress> ProgressList_ = new List<CSceneProgress>();

    /// <summary>
    /// A fresh progress for each map, with one entry for each of its levels and tasks.
    /// </summary>
    public void InitProgress()
    {
        ProgressList_.Clear();
        for (CMapData map = CMapConfig.Instance().GetMapByItemID(1); map != null; map = CMapConfig.Instance().GetMapByItemID(ProgressList_.Count + 1))
        {
            CSceneProgress progress = new CSceneProgress { Maxlv = map.LevelList_.Count };
            foreach (int levelId in map.LevelList_)
            {
                progress.LevelList_.Add(new CLevelProcess { Task = new bool[CSceneDataConfig.Instance().GetSceneByScenId(levelId).TaskList_.Count] });
            }
            ProgressList_.Add(progress);
        }
    }

    /// <summary>
    /// The progress of a level, by zero-based map and level index.
    /// </summary>
    public CLevelProcess GetLevelProgress(int sceneIndex, int levelIndex)
    {
        return ProgressList_[sceneIndex].LevelList_[levelIndex];
    }
}
