/// <summary>
/// The player's account on this device.
/// </summary>
public class CPlayerDeviceData
{
    public long UseID;
}
