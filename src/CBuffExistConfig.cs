/// <summary>
/// The battle buff table.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CBuffExistConfig : ISingleton<CBuffExistConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "BuffExist_config", null);
    }
}
