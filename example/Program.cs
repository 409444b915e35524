using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Unity player's part: registers the scenes, loads scene 0 and runs the player's
/// commands from standard input until its end, "quit" or Application.Quit.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length > 0)
        {
            Engine.PrefsFile = args[0];
        }
        Scenes.RegisterAll();
        SceneManager.LoadScene(0);
        Engine.Step();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Player.Execute(line);
            if (line.Trim() == "quit")
            {
                break;
            }
        }
    }
}
