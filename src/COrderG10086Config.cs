using System.Collections.Generic;

/// <summary>
/// The products of the China Mobile game base (g_10086) pay channel, by PID.
/// Every channel table lists the same products and differs only in its pay codes (OrderName).
/// </summary>
public class COrderG10086Config : ISingleton<COrderG10086Config>
{
    Dictionary<int, COrderData> OrderTable_ = new Dictionary<int, COrderData>();

    public void LoadResource()
    {
        OrderTable_.Clear();
        CConfigLoader.Load(this, "OrderG10086_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        COrderData data = COrderData.Read(row);
        OrderTable_[data.PID] = data;
    }

    /// <summary>
    /// Never null: empty until the table has loaded.
    /// </summary>
    public Dictionary<int, COrderData> GetOrderTable()
    {
        return OrderTable_;
    }
}
