using System;
using System.IO;
using System.Linq;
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
        foreach (Type type in typeof(CGamePool).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType
            && t.BaseType.GetGenericTypeDefinition() == typeof(ISingleton<>)))
        {
            type.BaseType.GetMethod("Destroy").Invoke(null, null);
        }
    }

    /// <summary>Builds a scene object from prefab text, as a loaded scene or Instantiate would.</summary>
    protected static GameObject Spawn(string prefab)
    {
        return (GameObject)UnityEngine.Object.Instantiate(Prefab.Load(prefab, "Spawned"));
    }

    public void Dispose()
    {
        Console.SetOut(console_);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
