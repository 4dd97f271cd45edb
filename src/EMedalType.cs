/// <summary>
/// The medal of a won battle; 0 is none.
/// </summary>
public enum EMedalType
{
    EN_MEDAL_NORMAL = 1,
    EN_MEDAL_SILVER = 2,
    EN_MEDAL_GOLD = 3,
}
