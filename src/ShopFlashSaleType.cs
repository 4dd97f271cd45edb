/// <summary>
/// The state of the flash sale: the next one has not started, one is selling, or none is left.
/// </summary>
public enum ShopFlashSaleType
{
    UnSellStart,
    Selling,
    UnSellEnd,
}
