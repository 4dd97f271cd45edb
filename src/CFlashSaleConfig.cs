using System.Collections.Generic;
using Calratec;

/// <summary>
/// The flash sales, by sale id, in schedule (table) order. A row lists its items column-wise:
/// ids, numbers, diamond prices and order PIDs, each as "a|b".
/// </summary>
public class CFlashSaleConfig : ISingleton<CFlashSaleConfig>
{
    Dictionary<int, CFlashSaleData> FlashSaleTable_ = new Dictionary<int, CFlashSaleData>();

    public void LoadResource()
    {
        FlashSaleTable_.Clear();
        CConfigLoader.Load(this, "FlashSale_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        int id = row.NextInt();
        CFlashSaleData sale = new CFlashSaleData
        {
            StartDay_ = row.NextInt(),
            SellHour_ = row.NextInt(),
            Duration_ = row.NextInt(),
            PropList_ = new List<PropData>(),
        };
        List<int> ids = row.NextIntList();
        List<int> numbers = row.NextIntList();
        List<int> diamonds = row.NextIntList();
        List<int> agents = row.NextIntList();
        for (int i = 0; i < ids.Count; i++)
        {
            sale.PropList_.Add(new PropData
            {
                ID_ = ids[i],
                Number_ = numbers[i],
                Diamond_ = diamonds[i],
                SMSAgent_ = agents[i],
            });
        }
        FlashSaleTable_[id] = sale;
    }

    public Dictionary<int, CFlashSaleData> GetFlashSaleTable()
    {
        return FlashSaleTable_;
    }
}
