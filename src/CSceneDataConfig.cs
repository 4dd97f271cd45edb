/*
 * Builds the level table keyed by global level id, resolving each row's task ids into task
 * templates through CTaskConfig as the row is read. A lookup gives null for an unknown level id.
 */
using System.Collections.Generic;
using Calratec;

/// <summary>
/// The levels, by global level id. Each row names its tasks, so this table loads after
/// CTaskConfig.
/// </summary>
public class CSceneDataConfig : ISingleton<CSceneDataConfig>
{
    Dictionary<int, CSceneData> SceneTable_ = new Dictionary<int, CSceneData>();

    public void LoadResource()
    {
        SceneTable_.Clear();
        CConfigLoader.Load(this, "SceneData_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        CSceneData scene = new CSceneData
        {
            ID = row.NextInt(),
            SceneID = row.NextInt(),
            Level = row.NextInt(),
            SceneType = (ESceneType)row.NextInt(),
            TaskList_ = new List<CTaskTemplete>(),
        };
        // Each task id is resolved now; the list's length later sets how many task flags the
        // level's progress holds.
        foreach (int taskId in row.NextIntList())
        {
            scene.TaskList_.Add(CTaskConfig.Instance().GetTaskByItemID(taskId));
        }
        // An empty reward cell reads as "0": no rewards.
        scene.RewardList_ = row.NextIntList();
        // Every 0 is dropped, even one among real ids: a list [0, 105] becomes [105].
        scene.RewardList_.RemoveAll(id => id == 0);
        scene.isRandomTower = row.NextInt() != 0;
        scene.MaxTower = row.NextInt();
        scene.MustTowerList_ = row.NextIntList();
        scene.RecommendTower_1_ = row.NextIntList();
        scene.RecommendTower_2_ = row.NextIntList();
        scene.RecommendTower_3_ = row.NextIntList();
        scene.RecommendTower_4_ = row.NextIntList();
        // A repeated level id keeps the later row.
        SceneTable_[scene.ID] = scene;
    }

    public CSceneData GetSceneByScenId(int id)
    {
        CSceneData scene;
        SceneTable_.TryGetValue(id, out scene);
        return scene;
    }
}
