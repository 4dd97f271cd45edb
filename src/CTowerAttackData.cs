/// <summary>
/// One attack row of CTowerAttackConfig.
/// </summary>
public class CTowerAttackData
{
    public string DetailDesc_;
}
