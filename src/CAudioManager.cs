using UnityEngine;

/// <summary>
/// Keeps the music and sound-effect switches (in PlayerPrefs) and the names of the clips the game
/// asks for. The engine stand-in has no audio, so nothing is heard.
/// </summary>
public class CAudioManager : ISingleton<CAudioManager>
{
    public bool IsOpenEffect_ = bool.Parse(PlayerPrefs.GetString("S_OpenEffect", "True"));
    public bool IsOpenBackground_ = bool.Parse(PlayerPrefs.GetString("S_OpenBackground", "True"));
    public string EffectName_;
    public string BackgroundName_;
    public bool IsPauseBackground_;

    /// <summary>
    /// Plays a sound effect, unless effects are off.
    /// </summary>
    public void PlayAudio(string name)
    {
        if (IsOpenEffect_)
        {
            EffectName_ = name;
        }
    }

    /// <summary>
    /// Plays the track; while music is off it is kept but stays paused.
    /// </summary>
    public void PlayBackgroundAudio(string name)
    {
        BackgroundName_ = name;
        IsPauseBackground_ = !IsOpenBackground_;
    }

    public void SetBackgroundPause()
    {
        IsPauseBackground_ = true;
    }

    public void SetEffectOnOrOff(bool isOpen)
    {
        IsOpenEffect_ = isOpen;
        PlayerPrefs.SetString("S_OpenEffect", isOpen.ToString());
    }

    /// <summary>
    /// Switching music off pauses the track; switching it on resumes it.
    /// </summary>
    public void SetBackgroundOnOrOff(bool isOpen)
    {
        IsOpenBackground_ = isOpen;
        IsPauseBackground_ = !isOpen;
        PlayerPrefs.SetString("S_OpenBackground", isOpen.ToString());
    }
}
