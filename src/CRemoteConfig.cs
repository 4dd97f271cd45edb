/// <summary>
/// The remote settings table, first in the chain.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CRemoteConfig : ISingleton<CRemoteConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "Remote_config", null);
    }
}
