using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets its own persistentDataPath, no objects and a fresh Android side, with the platform
// initialised as GameMaster does it.
public abstract class TestBase : IDisposable
{
    protected TestBase()
    {
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sudoku-tests", Guid.NewGuid().ToString("N"))).FullName;
        Engine.Reset();
        AndroidDevice.Reset();
        Reg.PlatformAPI.Initialize();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(Application.persistentDataPath, true);
    }

    // The lines sent to the Android side, by "method(args)".
    protected static int Sent(string call) => AndroidDevice.Calls.FindAll(c => c.EndsWith("." + call)).Count;
}
