/// <summary>
/// Kind of level task; it picks the task icon.
/// </summary>
public enum ETaskType
{
    EN_ENEMY_NUM = 0,
    EN_HIDDEN_TOWER = 1,
    EN_MONEY_NUM = 2,
    EN_NATURE_NUM = 3,
    EN_TOWER_LESS = 4,
    EN_TOWER_OVER = 5,
    EN_WIN_SCENE = 6,
    EN_HIDDEN_GOODS = 7,
}
