/// <summary>
/// The daily sign-in table.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CDayCheckConfig : ISingleton<CDayCheckConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "DayCheck_config", null);
    }
}
