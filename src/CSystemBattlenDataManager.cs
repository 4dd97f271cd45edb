using UnityEngine;

/// <summary>
/// The running battle's state.
/// </summary>
public class CSystemBattlenDataManager : ISingleton<CSystemBattlenDataManager>
{
    /// <summary>
    /// Lets time run again after a pop-up stopped it.
    /// </summary>
    public void ResumeGame()
    {
        Time.timeScale = 1f;
    }
}
