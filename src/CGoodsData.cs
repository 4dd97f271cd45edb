using System;
using Calratec;

/// <summary>
/// A number of one goods; sorts by goods id.
/// </summary>
public class CGoodsData : IComparable<CGoodsData>
{
    public int ID;
    public int Number;

    public CGoodsTemplete GetTemplete()
    {
        return CGoodsTempleteConfig.Instance().GetGoodsTempleteByItemID(ID);
    }

    public int CompareTo(CGoodsData other)
    {
        return ID.CompareTo(other.ID);
    }
}
