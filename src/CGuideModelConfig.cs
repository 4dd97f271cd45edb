/// <summary>
/// The newbie guide table.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CGuideModelConfig : ISingleton<CGuideModelConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "GuideModel_config", null);
    }
}
