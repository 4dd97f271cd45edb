/// <summary>
/// One game-log record: its kind, its arguments and when it was written.
/// </summary>
public class CGameLog
{
    public string Type;
    public string Data;
    public string Time;
}
