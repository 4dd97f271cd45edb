namespace Calratec
{
    /// <summary>
    /// A hero's element. The value is the element icon number and the index into the crystal's
    /// property list (metal, wood, earth, water, fire, immortal).
    /// </summary>
    public enum EAttackAttribute
    {
        EN_ATTRIBUTE_JIN = 0,
        EN_ATTRIBUTE_MU = 1,
        EN_ATTRIBUTE_TU = 2,
        EN_ATTRIBUTE_SHUI = 3,
        EN_ATTRIBUTE_HUO = 4,
        EN_ATTRIBUTE_XIAN = 5,
    }
}
