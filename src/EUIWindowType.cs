/// <summary>
/// The part of the game a window belongs to.
/// </summary>
public enum EUIWindowType
{
    EN_UI_Login,
    EN_UI_World,
    EN_UI_Scene,
    EN_UI_Other,
}
