/// <summary>
/// One lottery row of CLotteryConfig: the diamond prices of one draw and of ten.
/// </summary>
public class CLotteryData
{
    public int OnceDiamond_;
    public int TenDiamond_;
}
