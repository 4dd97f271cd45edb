using UnityEngine;

/// <summary>
/// The game's log: information and errors go to the engine's console.
/// </summary>
public static class Logger
{
    public static void i(string msg)
    {
        Debug.Log(msg);
    }

    public static void e(string msg)
    {
        Debug.LogError(msg);
    }
}
