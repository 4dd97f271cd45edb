/// <summary>
/// The crystal's template for one level. Skillid is the one-based skill this level unlocks, 0
/// for none.
/// </summary>
public class CTangSengTemplete
{
    public int Skillid;
    public int MaxProperty;
}
