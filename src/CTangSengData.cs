using System.Collections.Generic;

/// <summary>
/// The crystal's growth: level, strength and its recovery, food goods, the six element bonuses,
/// and the template and skills that follow the level.
/// </summary>
public class CTangSengData
{
    private const int MAX_STRENGTH = 100;
    private const int RECOVER_SECOND = 60;      //seconds to recover one strength

    public int Level = 1;
    public int Strength = MAX_STRENGTH;
    public int RecoverTime_;                    //seconds since the last recovery
    public string DataTime;
    public List<int> PropertyAddList = new List<int> { 0, 0, 0, 0, 0, 0 };     //metal, wood, earth, water, fire, immortal, in percent
    public List<CGoodsData> GoodsList = new List<CGoodsData>();

    private CTangSengTemplete Templete_;
    private List<CTangSengSkill> SkillList_ = new List<CTangSengSkill>();

    /// <summary>
    /// Called once a second: one strength comes back every RECOVER_SECOND seconds.
    /// </summary>
    public void UpdateRecoverTime()
    {
        RecoverTime_++;
        if (RecoverTime_ >= RECOVER_SECOND)
        {
            RecoverTime_ = 0;
            if (Strength < MAX_STRENGTH)
            {
                Strength++;
            }
        }
    }

    public void InitTemplete()
    {
        Templete_ = CTangSengTempleteConfig.Instance().GetTangSengTempleteByLevel(Level);
    }

    /// <summary>
    /// The skills unlocked by every level up to the current one.
    /// </summary>
    public void InitSkill()
    {
        SkillList_.Clear();
        for (int level = 1; level <= Level; level++)
        {
            CTangSengTemplete templete = CTangSengTempleteConfig.Instance().GetTangSengTempleteByLevel(level);
            if (templete != null && templete.Skillid != 0)
            {
                SkillList_.Add(CTangSengSkillConfig.Instance().GetTangSengSkillByIndex(templete.Skillid - 1));
            }
        }
    }

    public CTangSengTemplete GetTemplete()
    {
        return Templete_;
    }

    public List<CTangSengSkill> GetSkillList()
    {
        return SkillList_;
    }

    public void AddGoods(int id, int number)
    {
        CGoodsData goods = GoodsList.Find(item => item.ID == id);
        if (goods == null)
        {
            GoodsList.Add(new CGoodsData { ID = id, Number = number });
        }
        else
        {
            goods.Number += number;
        }
    }
}
