using System.Collections.Generic;

/// <summary>
/// The products of the current pay channel: the order table of the start-up chain that belongs to
/// CGameOrderManager's SMS channel. Every channel table lists the same products.
/// </summary>
public class COrderConfig : ISingleton<COrderConfig>
{
    public Dictionary<int, COrderData> GetOrderTable()
    {
        switch (ISingleton<CGameOrderManager>.instance.sms_order_channel)
        {
            case "mm_10086":
                return COrderMMConfig.Instance().GetOrderTable();
            case "wo_app":
                return COrderWoConfig.Instance().GetOrderTable();
            case "play_telecom":
                return COrderEgameConfig.Instance().GetOrderTable();
            case "g_10086":
                return COrderG10086Config.Instance().GetOrderTable();
            case "app_store":
                return COrderIosConfig.Instance().GetOrderTable();
            default:
                return COrderSXDConfig.Instance().GetOrderTable();
        }
    }

    public COrderData GetOrderByItemID(int pid)
    {
        COrderData data;
        GetOrderTable().TryGetValue(pid, out data);
        return data;
    }
}
