using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game on a freshly reset engine as the example program does, and fails the test when
/// anything logged an exception or error.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>The game's static fields as a new process has them, restored before each test.</summary>
    private static Dictionary<FieldInfo, object> statics;

    protected GameTest()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        RestoreStatics();
        StoreTestHook.ApproveNextPurchase = false;
        Scenes.RegisterAll();
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    private static void RestoreStatics()
    {
        if (statics == null)
        {
            statics = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(DataManager).Assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        statics[field] = field.GetValue(null);
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> entry in statics)
        {
            object value = entry.Value;
            if (value is Array array)
            {
                value = array.Clone();
            }
            else if (value is System.Collections.IList)
            {
                value = Activator.CreateInstance(value.GetType(), value);
            }
            entry.Key.SetValue(null, value);
        }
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

    protected static bool Active(string path)
    {
        return GameObject.Find(path) != null;
    }

    protected static string Txt(string path)
    {
        return Find<UnityEngine.UI.Text>(path).text;
    }

    /// <summary>Enters Level1 and rigs its reels, so spins are known.</summary>
    protected static void EnterRigged(params CardType[] reels)
    {
        Do("wait 3", "click Level1", "wait 3");
        Rig(reels);
    }

    /// <summary>Fills each reel strip of the machine with one symbol, with no scroll.</summary>
    protected static void Rig(params CardType[] reels)
    {
        CardsTypeSetting setting = MachineController.curMachine.GetComponent<CardsTypeSetting>();
        CardType[][] strips = { setting.Stack_01, setting.Stack_02, setting.Stack_03, setting.Stack_04, setting.Stack_05 };
        for (int i = 0; i < 5; i++)
        {
            Array.Fill(strips[i], reels[i]);
        }
        MachineController.curMachine.Dele_OnSpinInit += () => setting.perCent_Scroll = 0;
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
