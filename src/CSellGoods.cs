/// <summary>
/// Goods and their number, as the resource-change log records them.
/// </summary>
public class CSellGoods
{
    public int item_id;
    public int item_num;
}
