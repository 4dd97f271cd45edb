/// <summary>
/// One product of a channel's order table; OrderName is that channel's pay code.
/// </summary>
public class COrderData
{
    public int PID;
    public string OrderName;
    public string PName;
    public float PPrice;
    public ProductType PType;
    public string PLabel;
    public string PayTips;

    /// <summary>
    /// Reads one row; the six channel tables share this column order.
    /// </summary>
    public static COrderData Read(CConfigLoader row)
    {
        return new COrderData
        {
            PID = row.NextInt(),
            OrderName = row.NextString(),
            PName = row.NextString(),
            PPrice = row.NextFloat(),
            PType = (ProductType)row.NextInt(),
            PLabel = row.NextString(),
            PayTips = row.NextString(),
        };
    }
}
