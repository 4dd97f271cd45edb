/// <summary>
/// One game version, and whether updating to it needs the full download.
/// </summary>
public class CVesionInfo
{
    public string vesion;
    public bool IsAllDownload;
}
