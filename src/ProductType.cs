/// <summary>
/// What a paid order buys; it decides which event a paid order broadcasts.
/// </summary>
public enum ProductType
{
    Power = 0,
    XianTao = 1,
    Food_1 = 2,
    Food_10 = 3,
    Diamond = 4,
    Sign = 5,
    LimitPay = 6,
}
