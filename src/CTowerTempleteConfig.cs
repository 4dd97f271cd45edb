using System.Collections.Generic;
using Calratec;

/// <summary>
/// The hero templates, by hero id, in table order. Each row names its attack row and skills,
/// so this table loads after CTowerAttackConfig and CSkillTempleteConfig.
/// </summary>
public class CTowerTempleteConfig : ISingleton<CTowerTempleteConfig>
{
    Dictionary<int, CTowerTemplete> TowerTable_ = new Dictionary<int, CTowerTemplete>();

    public void LoadResource()
    {
        TowerTable_.Clear();
        CConfigLoader.Load(this, "TowerTemplete_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        CTowerTemplete templete = new CTowerTemplete
        {
            ID_ = row.NextInt(),
            StrName_ = row.NextString(),
            StrGetDesc_ = row.NextString(),
            Attribute_ = (EAttackAttribute)row.NextInt(),
            Type_ = (TowerType)row.NextInt(),
            InitialStar_ = row.NextInt(),
            NeedChipNum_ = row.NextInt(),
            TowerAttackData_ = CTowerAttackConfig.Instance().GetTowerAttackByItemID(row.NextInt()),
            SkillList_ = new List<CSkillTemplete>(),
        };
        foreach (int skillId in row.NextIntList())
        {
            templete.SkillList_.Add(CSkillTempleteConfig.Instance().GetSkillTempleteByItemID(skillId));
        }
        templete.PrefabName_ = row.NextString();
        templete.SkinName_3_ = row.NextString();
        TowerTable_[templete.ID_] = templete;
    }

    public CTowerTemplete GetTowerTempleteByItemID(int id)
    {
        CTowerTemplete templete;
        TowerTable_.TryGetValue(id, out templete);
        return templete;
    }

    /// <summary>
    /// Every hero id, in table order.
    /// </summary>
    public List<int> GetTowerTempleteId()
    {
        return new List<int>(TowerTable_.Keys);
    }
}
