/// <summary>
/// The newbie guide steps.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CGuideNodeConfig : ISingleton<CGuideNodeConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "GuideNode_config", null);
    }
}
