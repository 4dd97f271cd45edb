/// <summary>
/// The battle drop table.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CDropOutConfig : ISingleton<CDropOutConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "DropOut_config", null);
    }
}
