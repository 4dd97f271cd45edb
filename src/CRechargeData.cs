using System.Collections.Generic;

namespace Calratec
{
    /// <summary>
    /// One diamond pack of CRechargeConfig. BuyTypeList_ has two entries: [0] 0 plain or 2 super
    /// value, [1] 1 when the first purchase pays Rebate_2_ instead of Rebate_1_.
    /// </summary>
    public class CRechargeData
    {
        public int Index_;
        public string Name_;
        public int Price_;
        public int IngotNum_;
        public int Rebate_1_;
        public int Rebate_2_;
        public List<int> BuyTypeList_;
        public string Desc_1_;
        public string Desc_2_;
    }
}
