/// <summary>
/// Bridge to the platform plug-in. The plug-in raises needClear when memory runs low; the game
/// clears its caches and then calls CheckNeedClear.
/// </summary>
public static class PluginManager
{
    public static bool needClear;

    /// <summary>
    /// The clear is done, so no further clear is needed until the plug-in asks again.
    /// </summary>
    public static void CheckNeedClear()
    {
        needClear = false;
    }
}
