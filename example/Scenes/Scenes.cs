using UnityEngine;

/// <summary>
/// The build's scene list: the start, loading and lobby scenes, then one machine per level.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene("StartScene", StartScene.Build);
        Engine.RegisterScene("LoadingScene", LoadingScene.Build);
        Engine.RegisterScene("LobbyScene", LobbyScene.Build);
        MissionLevel[] levels = { MissionLevel.Level1, MissionLevel.Level4, MissionLevel.Level5,
            MissionLevel.Level7, MissionLevel.Level8, MissionLevel.Level9 };
        foreach (MissionLevel level in levels)
        {
            Engine.RegisterScene(level.ToString(), () => MachineScene.Build(level));
        }
    }
}
