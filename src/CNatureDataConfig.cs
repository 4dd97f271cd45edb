/// <summary>
/// The element power table.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CNatureDataConfig : ISingleton<CNatureDataConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "NatureData_config", null);
    }
}
