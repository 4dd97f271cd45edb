using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts the engine stand-in afresh, with its own save folder and no
/// game singletons left from an earlier test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter log_ = new StringWriter();
    readonly TextWriter console_ = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        Console.SetOut(log_);
        Restart();
    }

    /// <summary>What the game printed so far.</summary>
    protected string Log { get { return log_.ToString(); } }

    /// <summary>A new run of the game on the same save folder.</summary>
    protected static void Restart()
    {
        Player.Reset();
        Calratec.CGameData.SetInstance(null);
        NtUniSdk.Unity3d.SdkU3d.SetPaid(false);
        ((System.Collections.IDictionary)typeof(NtUniSdk.Unity3d.SdkU3d).GetField("products_", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        typeof(NtUniSdk.Unity3d.SdkU3d).GetField("hasLogin_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        NtUniSdk.Unity3d.SdkU3d.SimChannel = "mm_10086";
        CGlobleConfig.IsLoginSuccess = CGlobleConfig.IsLoginNetEase = CGlobleConfig.IsLoginZenvaLor = CGlobleConfig.isStartGame_ = false;
        Time.timeScale = 1f;
        typeof(CNetWorkManager).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ((System.Collections.IDictionary)typeof(Messenger).GetField("eventTable_", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        foreach (Type type in typeof(CGamePool).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType
            && t.BaseType.GetGenericTypeDefinition() == typeof(ISingleton<>)))
        {
            type.BaseType.GetMethod("Destroy").Invoke(null, null);
        }
    }

    /// <summary>Runs the start-up chain: the data tables, then the window manager.</summary>
    protected static void LoadTables() { new CGameInit().Init(); }

    /// <summary>Loads the tables and the saved player (a new one when nothing is saved).</summary>
    protected static Calratec.CGameData LoadPlayer()
    {
        LoadTables();
        Calratec.CGameData.SetInstance(Calratec.CGameDataConfig.Instance().ReadPlayerData());
        return Calratec.CGameData.Instance();
    }

    /// <summary>Builds a scene object from prefab text, as a loaded scene or Instantiate would.</summary>
    protected static GameObject Spawn(string prefab)
    {
        return (GameObject)UnityEngine.Object.Instantiate(Prefab.Load(prefab, "Spawned"));
    }

    /// <summary>What a finger does to a widget: NGUI hands these to the object's listener.</summary>
    protected static void Click(GameObject go) { UIEventListener.Get(go).onClick(go); }

    protected static void Press(GameObject go, bool pressed) { UIEventListener.Get(go).onPress(go, pressed); }

    protected static void Drag(GameObject go, Vector2 delta) { UIEventListener.Get(go).onDrag(go, delta); }

    /// <summary>Opens a window through the window manager and runs its first frame.</summary>
    protected static T OpenWindow<T>(EUIWindowID id, EUIWindowType type = EUIWindowType.EN_UI_Other) where T : Component
    {
        CUIWindowManager.Instance().AddShowWindow(type, id);
        Player.Frame();
        return Shown<T>(id);
    }

    /// <summary>The open window of that id, or null.</summary>
    protected static T Shown<T>(EUIWindowID id) where T : Component
    {
        Transform window = CUIWindowManager.Instance().uiRoot_.transform.FindChild("Panel/" + id);
        return window == null ? null : window.GetComponent<T>();
    }

    public void Dispose()
    {
        Console.SetOut(console_);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
