/// <summary>
/// One hero skill row of CSkillTempleteConfig.
/// </summary>
public class CSkillTemplete
{
    public string strName_;
    public string strDesc_;
}
