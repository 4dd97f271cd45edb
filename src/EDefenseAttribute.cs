namespace Calratec
{
    /// <summary>
    /// An enemy's element, numbered like EAttackAttribute; YAO takes the value of XIAN, and its
    /// icon is the one after it.
    /// </summary>
    public enum EDefenseAttribute
    {
        EN_ATTRIBUTE_JIN = 0,
        EN_ATTRIBUTE_MU = 1,
        EN_ATTRIBUTE_TU = 2,
        EN_ATTRIBUTE_SHUI = 3,
        EN_ATTRIBUTE_HUO = 4,
        EN_ATTRIBUTE_YAO = 5,
    }
}
