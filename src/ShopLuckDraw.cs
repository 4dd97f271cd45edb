/// <summary>
/// What one fruit draw gave: Normal is the plain default.
/// </summary>
public enum ShopLuckDraw
{
    Normal,
    GetHero,                //a hero the player did not own
    GetDebris,              //a few shards
    GetDebrisByModel,       //the hero is owned: its shards instead
    GetDebrisByUnModel,     //the hero's model is not downloaded: its shards instead
}
