/// <summary>
/// Events of the game's systems, sent through Messenger.
/// </summary>
public enum ESystemEventType
{
    EN_CONFIG_COMPLETE,
    EN_TANGSENG_SELECT_PROPERTY,
    EN_BUY_SHOP_FOOD_ITEM_COMPLETE,
    EN_ORDER_SUCCE,
    EN_ORDER_SUCCE_Diamond,
    EN_ORDER_SUCCE_FOOD,
    EN_ORDER_SUCCE_LimitPay,
    EN_ORDER_SUCCE_POWER,
    EN_ORDER_SUCCE_SIGN,
    EN_ORDER_SUCCE_XIANTAO,
    EN_OVER_BATTLE,
}
