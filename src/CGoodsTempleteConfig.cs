using System.Collections.Generic;
using Calratec;

/// <summary>
/// The goods templates, by goods id: 101 free diamonds, 103 peach, 2xx crystal food,
/// 300 + hero id the hero, 400 + hero id its shards.
/// </summary>
public class CGoodsTempleteConfig : ISingleton<CGoodsTempleteConfig>
{
    Dictionary<int, CGoodsTemplete> GoodsTable_ = new Dictionary<int, CGoodsTemplete>();

    public void LoadResource()
    {
        GoodsTable_.Clear();
        CConfigLoader.Load(this, "GoodsTemplete_config", ReadRow);
    }

    void ReadRow(CConfigLoader row)
    {
        CGoodsTemplete templete = new CGoodsTemplete
        {
            ID_ = row.NextInt(),
            StrName_ = row.NextString(),
            StrDesc_ = row.NextString(),
            Type_ = (EGoodsType)row.NextInt(),
            Data_ = row.NextInt(),
        };
        GoodsTable_[templete.ID_] = templete;
    }

    public CGoodsTemplete GetGoodsTempleteByItemID(int id)
    {
        CGoodsTemplete templete;
        GoodsTable_.TryGetValue(id, out templete);
        return templete;
    }
}
