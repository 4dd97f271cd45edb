using UnityEngine;

/// <summary>
/// Global state shared by the game's systems.
/// </summary>
public static class CGlobleConfig
{
    public static Camera SceneCamera;
    public static Camera UICamera;
    public static Camera LightCamera;
    public static Camera LookCamera;
    public static Camera UIAddCamera;

    public static bool IsLoginSuccess;
    public static bool IsLoginNetEase;          //signed in through the NetEase SDK
    public static bool IsLoginZenvaLor;
    public static bool IsRegisterProduct;       //the products are registered with the SDK
    public static bool isStartGame_;            //a battle is running
    public static bool isDownloadOnePackage;
    public static int ShopPanelIndex;           //the shop tab to open
    public static int NetWorkType = 1;          //1 Wi-Fi, 0 mobile data, other values no network

    private static int[] HeroDebrisMax_ = { 10, 20, 40, 80, 160 };

    /// <summary>
    /// Shards a hero of that star needs for the next star (stars 1 to 5).
    /// </summary>
    public static int GetHeroDebrisMax(int star)
    {
        return HeroDebrisMax_[System.Math.Clamp(star, 1, 5) - 1];
    }

    /// <summary>
    /// Press feedback of a button: larger while pressed.
    /// </summary>
    public static void OnPressHandleEvent(GameObject obj, bool press)
    {
        obj.transform.localScale = press ? Vector3.one * 1.1f : Vector3.one;
    }

    /// <summary>
    /// Sets up the TweenScale on target (added when missing) and plays it.
    /// </summary>
    public static TweenScale AddToweenScale(GameObject target, Vector3 from, Vector3 to, float duration, float delay, UITweener.Method method, UITweener.Style style)
    {
        TweenScale tween = target.GetComponent<TweenScale>();
        if (tween == null)
        {
            tween = target.AddComponent<TweenScale>();
        }
        tween.from = from;
        tween.to = to;
        tween.duration = duration;
        tween.delay = delay;
        tween.method = method;
        tween.style = style;
        tween.onFinished.Clear();
        target.transform.localScale = from;
        tween.PlayForward();
        return tween;
    }
}
