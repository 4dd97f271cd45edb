/// <summary>
/// The order PIDs of the fruit products that the shop sells for money.
/// </summary>
public enum ProductOrderType
{
    OneFood = 5,
    TenFood = 6,
}
