/*
 * Keeps the hero skills in a dictionary by skill id, each with a name and description; a lookup
 * returns null for an unknown id.
 */
using System.Collections.Generic;

/// <summary>
/// The hero skills, by skill id; CTowerTempleteConfig gives each hero its skills.
/// </summary>
public class CSkillTempleteConfig : ISingleton<CSkillTempleteConfig>
{
    Dictionary<int, CSkillTemplete> SkillTable_ = new Dictionary<int, CSkillTemplete>();

    public void LoadResource()
    {
        SkillTable_.Clear();
        CConfigLoader.Load(this, "SkillTemplete_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        // The id is read before the two string columns; a repeated id keeps the later row.
        int id = row.NextInt();
        SkillTable_[id] = new CSkillTemplete
        {
            strName_ = row.NextString(),
            strDesc_ = row.NextString(),
        };
    }

    public CSkillTemplete GetSkillTempleteByItemID(int id)
    {
        CSkillTemplete skill;
        SkillTable_.TryGetValue(id, out skill);
        return skill;
    }
}
