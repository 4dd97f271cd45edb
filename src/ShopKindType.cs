/// <summary>
/// The shop's tabs, as the index that CSystemShopDataManager.EnterShop takes.
/// </summary>
public static class ShopKindType
{
    public const int Shop_Ingot = 2;
}
