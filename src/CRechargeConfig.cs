/*
 * Reads the diamond pack table into a list kept in row order, which matters because a pack's order
 * PID comes from its position: the third pack (n = 2) is PID 16.
 */
using System.Collections.Generic;
using Calratec;

/// <summary>
/// The diamond packs, in table order; the shop gives the n-th pack (from 0) order PID 14 + n.
/// </summary>
public class CRechargeConfig : ISingleton<CRechargeConfig>
{
    List<CRechargeData> RechargeList_ = new List<CRechargeData>();

    public void LoadResource()
    {
        RechargeList_.Clear();
        CConfigLoader.Load(this, "Recharge_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        // The nine columns are read in this order; BuyTypeList_ comes from one list cell.
        RechargeList_.Add(new CRechargeData
        {
            Index_ = row.NextInt(),
            Name_ = row.NextString(),
            Price_ = row.NextInt(),
            IngotNum_ = row.NextInt(),
            Rebate_1_ = row.NextInt(),
            Rebate_2_ = row.NextInt(),
            BuyTypeList_ = row.NextIntList(),
            Desc_1_ = row.NextString(),
            Desc_2_ = row.NextString(),
        });
    }

    public List<CRechargeData> GetCRechargeList()
    {
        return RechargeList_;
    }
}
