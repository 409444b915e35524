/*
 * On start, asks MissionsManager to load the lobby scene.
 */
using UnityEngine;

public class StartController : MonoBehaviour {

    void Start () {
        MissionsManager.Instance().LoadLevel(MissionLevel.LobbyScene);
	}
}
