/// <summary>
/// The element value table.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CAttributeValueConfig : ISingleton<CAttributeValueConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "AttributeValue_config", null);
    }
}
