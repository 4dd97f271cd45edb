using System.Collections.Generic;

/// <summary>
/// What a battle gave: its rewards and the free diamonds earned.
/// </summary>
public class CBattleData
{
    public List<CSellGoods> GetGoodsList = new List<CSellGoods>();
    public int get_free_yuanbao;
}
