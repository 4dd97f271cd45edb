using UnityEngine;

/// <summary>
/// Base of every window. CUIWindowManager sets windowID_ when it opens the window. TweenStart and
/// TweenEnd play the opening and closing tween on unscaled time; when the closing one ends,
/// OnTweenEndCallBack runs and the window closes itself there.
/// </summary>
public class CBaseWindow : MonoBehaviour
{
    public EUIWindowID windowID_;

    public void TweenStart()
    {
        CGlobleConfig.AddToweenScale(gameObject, Vector3.zero, Vector3.one, 0.2f, 0f, UITweener.Method.Linear, UITweener.Style.Once);
    }

    public void TweenEnd()
    {
        TweenScale tween = CGlobleConfig.AddToweenScale(gameObject, Vector3.one, Vector3.zero, 0.2f, 0f, UITweener.Method.Linear, UITweener.Style.Once);
        EventDelegate.Add(tween.onFinished, OnTweenEndCallBack);
    }

    public virtual void OnTweenEndCallBack()
    {
    }
}
