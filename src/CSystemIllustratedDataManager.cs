using System.Collections.Generic;
using Calratec;

/// <summary>
/// The handbook's state: its tab and filter, every hero of the player and every enemy, and the
/// shards chosen in the shard list.
/// </summary>
public class CSystemIllustratedDataManager : ISingleton<CSystemIllustratedDataManager>
{
    public IllustratedKind Kind;
    public IllustratedType Type;
    public List<CTowerData> TowerList = new List<CTowerData>();
    public List<CEnemyTemplete> EnemyList = new List<CEnemyTemplete>();
    public List<CTowerData> SelectDebrisList = new List<CTowerData>();

    /// <summary>
    /// Rebuilds the lists: the player's own hero records and the enemy table.
    /// </summary>
    public void InitData()
    {
        TowerList = new List<CTowerData>(CGameData.Instance().TowerList_);
        EnemyList = new List<CEnemyTemplete>(CEnemyTempleteConfig.Instance().GetEnemyTempleteList());
    }

    public List<CTowerData> GetTowerType(TowerType type)
    {
        return TowerList.FindAll(tower => tower.GetTemplete().Type_ == type);
    }

    public List<CEnemyTemplete> GetEnemyType(EnemyType type)
    {
        return EnemyList.FindAll(enemy => enemy.EnemyType_ == type);
    }

    public List<CEnemyTemplete> GetBossType()
    {
        return EnemyList.FindAll(enemy => enemy.EnemyType_ != EnemyType.Normal_Creeps && enemy.EnemyType_ != EnemyType.Strong_Creeps);
    }

    public CTowerData GetTowerData(int id)
    {
        return TowerList.Find(tower => tower.templeteID == id);
    }

    public void AddSelectDebris(CTowerData tower)
    {
        if (!SelectDebrisList.Contains(tower))
        {
            SelectDebrisList.Add(tower);
        }
    }

    public void RemoveSelectDebris(CTowerData tower)
    {
        SelectDebrisList.Remove(tower);
    }
}
