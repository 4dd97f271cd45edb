/// <summary>
/// The daily task table.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CDayTaskConfig : ISingleton<CDayTaskConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "DayTask_config", null);
    }
}
