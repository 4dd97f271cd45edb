using System.Collections.Generic;

/// <summary>
/// The products of the China Unicom Wo (wo_app) pay channel, by PID.
/// Every channel table lists the same products and differs only in its pay codes (OrderName).
/// </summary>
public class COrderWoConfig : ISingleton<COrderWoConfig>
{
    Dictionary<int, COrderData> OrderTable_ = new Dictionary<int, COrderData>();

    public void LoadResource()
    {
        OrderTable_.Clear();
        CConfigLoader.Load(this, "OrderWo_config", ReadRow);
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
