using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program through the host, on a save folder of the test's own.</summary>
public static class Game
{
    public static string SaveFolder { get; private set; }

    /// <summary>A first start on an empty save, run until the farm is up.</summary>
    public static void StartNew()
    {
        SaveFolder = Path.Combine(Path.GetTempPath(), "farm-tests", System.Guid.NewGuid().ToString("N"));
        Restart();
    }

    /// <summary>The program started again on the same save.</summary>
    public static void Restart()
    {
        System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
        Host.Start();
        Assert.True(Engine.RunUntil(() => Engine.SceneIndex == (int)SceneName.Farm && FarmController.Instance != null, 10), "the farm did not load");
        Engine.Run(0.5f);
    }

    public static void Stop() { Host.Stop(); }

    public static ManagerData Data { get { return ManagerData.Instance; } }
}
