/// <summary>
/// The enemy waves of each level.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CLevelEnemyConfig : ISingleton<CLevelEnemyConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "LevelEnemy_config", null);
    }
}
