using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game on a freshly reset engine as the example program does, and fails the test when
/// anything logged an exception or error.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        TestTool.isNeedBonus = TestTool.isNeedBigWin = TestTool.isNeedFreeSpin = false;
        TestTool.isNeedFiveKind = TestTool.isNeedJackpot = false;
        Scenes.RegisterAll();
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    /// <summary>Runs console commands, as typed at the start command.</summary>
    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Player.Execute(line);
        }
    }

    protected static T Find<T>(string path) where T : Component
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, path + " not found");
        return go.GetComponent<T>();
    }

    protected static DataManager Data
    {
        get { return DataManager.Instance(); }
    }

    public virtual void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }
}
