using System.Collections.Generic;

namespace Calratec
{
    /// <summary>
    /// One level row of CSceneDataConfig: ID is the global level id, SceneID the map and Level
    /// the one-based level within the map.
    /// </summary>
    public class CSceneData
    {
        public int ID;
        public int SceneID;
        public int Level;
        public ESceneType SceneType;
        public List<CTaskTemplete> TaskList_;
        // Goods ids rewarded by the level; empty when it has none.
        public List<int> RewardList_;
        public bool isRandomTower;
        public int MaxTower;
        // Required hero ids; a first entry of 0 means none.
        public List<int> MustTowerList_;
        public List<int> RecommendTower_1_;
        public List<int> RecommendTower_2_;
        public List<int> RecommendTower_3_;
        public List<int> RecommendTower_4_;
    }
}
