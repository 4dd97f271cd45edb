/// <summary>
/// One game-log record: the server's log command, its arguments and when it was written.
/// </summary>
public class CGameLog
{
    public ENetWorkCommand Command;
    public string Data;
    public string Time;
}
