/// <summary>
/// One crystal skill row of CTangSengSkillConfig.
/// </summary>
public class CTangSengSkill
{
    public int ID;
    public string strName;
    public string strDesc1;
    public string strDesc2;
}
