/// <summary>
/// Scenes the game can go to; LoadController loads the scene named by the value's name.
/// </summary>
public enum MissionLevel
{
    StartScene,
    LobbyScene,
    Level1,
    Level4,
    Level5,
    Level7,
    Level8,
    Level9,
    Level17
}
