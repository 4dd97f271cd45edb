/// <summary>
/// The achievement table.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CAchievementConfig : ISingleton<CAchievementConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "Achievement_config", null);
    }
}
