using System;
using System.Collections.Generic;

/// <summary>
/// What the player bought in the shop: the first draw, the first recharge and its gift, and the
/// bought count of each item.
/// </summary>
public class CPlayerGameShopLog
{
    public bool IsBuyOneFood;               //the first single draw is used
    public bool IsRecharge;                 //a first recharge was made
    public bool IsReceiveRecharge;          //the first-recharge gift was claimed
    public DateTime GameStartDateTime;      //when the player first started the game
    public Dictionary<string, int> ShopTable_ = new Dictionary<string, int>();

    public DateTime NowDateTime
    {
        get { return DateTime.Now; }
    }

    public void AddShop(int id, int number)
    {
        ShopTable_[id.ToString()] = Math.Max(GetShop(id), 0) + number;
    }

    /// <summary>
    /// The bought count, or -1 when never bought.
    /// </summary>
    public int GetShop(int id)
    {
        int number;
        return ShopTable_.TryGetValue(id.ToString(), out number) ? number : -1;
    }
}
