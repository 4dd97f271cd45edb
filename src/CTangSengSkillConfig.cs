using System.Collections.Generic;

/// <summary>
/// The crystal skills, in table order; a crystal template's one-based Skillid points into it.
/// </summary>
public class CTangSengSkillConfig : ISingleton<CTangSengSkillConfig>
{
    List<CTangSengSkill> SkillList_ = new List<CTangSengSkill>();

    public void LoadResource()
    {
        SkillList_.Clear();
        CConfigLoader.Load(this, "TangSengSkill_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        SkillList_.Add(new CTangSengSkill
        {
            ID = row.NextInt(),
            strName = row.NextString(),
            strDesc1 = row.NextString(),
            strDesc2 = row.NextString(),
        });
    }

    /// <summary>
    /// The skill at a zero-based index, or null.
    /// </summary>
    public CTangSengSkill GetTangSengSkillByIndex(int index)
    {
        return index >= 0 && index < SkillList_.Count ? SkillList_[index] : null;
    }
}
