/// <summary>
/// Kind of goods: a whole hero, hero shards, crystal food, or a consumable.
/// </summary>
public enum EGoodsType
{
    EN_GOODS_TOWER = 0,
    EN_GOODS_TOWERCHIP = 1,
    EN_GOODS_FOOD = 2,
    EN_GOODS_CONSUME = 3,
}
