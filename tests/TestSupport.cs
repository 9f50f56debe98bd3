using System;
using System.IO;
using UnityEngine;
using WebStandIn;
using Xunit;

// The engine stand-in and GameState are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSupport
{
    static string webHost;

    /// <summary>A fresh engine (no objects, scenes or records) over a new empty persistent folder.</summary>
    public static string NewWorld()
    {
        EngineHost.Reset();
        string folder = Path.Combine(Path.GetTempPath(), "app-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("WWW_HOST", null);
        return folder;
    }

    /// <summary>Starts the web stand-in once, in-process, and points WWW_HOST at it.</summary>
    public static string UseWeb()
    {
        if (webHost == null)
        {
            webHost = WebStandInServer.Start();
        }
        WebStandInServer.Reset();
        Environment.SetEnvironmentVariable("WWW_HOST", webHost);
        return webHost;
    }

    public static T Find<T>(string name) where T : class
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>Runs frames until the condition holds; fails after the time is up.</summary>
    public static void RunUntil(Func<bool> condition, float maxSeconds = 10f)
    {
        float end = Time.realtimeSinceStartup + maxSeconds;
        while (!condition())
        {
            Assert.True(Time.realtimeSinceStartup < end, "timed out");
            EngineHost.Frame();
            System.Threading.Thread.Sleep(1);
        }
    }
}
