/// <summary>
/// Mode of a level: normal, fort or time-limited.
/// </summary>
public enum ESceneType
{
    EN_SCENE_NORMAL = 0,
    EN_SCENE_FORTMODE = 1,
    EN_SCENE_LIMITTIME = 2,
}
