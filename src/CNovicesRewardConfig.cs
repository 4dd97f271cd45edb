/// <summary>
/// The newcomer reward table.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CNovicesRewardConfig : ISingleton<CNovicesRewardConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "NovicesReward_config", null);
    }
}
