using Calratec;

/// <summary>
/// One draw result: its kind, the hero, and how many shards (1 for a whole hero).
/// </summary>
public struct LotteryTower
{
    public ShopLuckDraw type;
    public CTowerData towerData;
    public int number;
}
