/// <summary>
/// Keeps the music and sound-effect switches and the names of the clips the game asks for. The
/// engine stand-in has no audio, so nothing is heard.
/// </summary>
public class CAudioManager : ISingleton<CAudioManager>
{
    public bool IsOpenEffect_ = true;
    public bool IsOpenBackground_ = true;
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

    public void PlayBackgroundAudio(string name)
    {
        BackgroundName_ = name;
        IsPauseBackground_ = false;
    }

    public void SetBackgroundPause()
    {
        IsPauseBackground_ = true;
    }

    public void SetEffectOnOrOff(bool isOpen)
    {
        IsOpenEffect_ = isOpen;
    }

    public void SetBackgroundOnOrOff(bool isOpen)
    {
        IsOpenBackground_ = isOpen;
    }
}
