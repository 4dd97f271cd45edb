using System.Collections.Generic;

/// <summary>
/// The hero attack rows, by attack id; CTowerTempleteConfig gives each hero its row.
/// </summary>
public class CTowerAttackConfig : ISingleton<CTowerAttackConfig>
{
    Dictionary<int, CTowerAttackData> AttackTable_ = new Dictionary<int, CTowerAttackData>();

    public void LoadResource()
    {
        AttackTable_.Clear();
        CConfigLoader.Load(this, "TowerAttack_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        int id = row.NextInt();
        AttackTable_[id] = new CTowerAttackData { DetailDesc_ = row.NextString() };
    }

    public CTowerAttackData GetTowerAttackByItemID(int id)
    {
        CTowerAttackData data;
        AttackTable_.TryGetValue(id, out data);
        return data;
    }
}
