/// <summary>
/// One level task row of CTaskConfig. TaskData1_ is the hero id for hero tasks, else the
/// target number.
/// </summary>
public class CTaskTemplete
{
    public string Desc;
    public ETaskType Type;
    public int GetDiamond_;
    public int TaskData1_;
}
