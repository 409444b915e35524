using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lobby entry for one machine level, on an object with a Button. Child 0 is its lock, shown while
/// the player's level is below unLockLevel; pressing the entry loads its level once the lock is off
/// (GameManager's test key P takes every lock off).
/// </summary>
public class MissionScript : MonoBehaviour
{
    public MissionLevel level;
    public int unLockLevel;
    public Sprite sprIcon;

    void Start()
    {
        // The lobby's entries hand themselves to the unlock notice; only the first call fills it.
        UnLockLevel.InitData(FindObjectsOfType<MissionScript>());
        transform.GetChild(0).gameObject.SetActive(DataManager.Instance().PlayerLevel < unLockLevel);
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        if (!transform.GetChild(0).gameObject.activeSelf)
        {
            MissionsManager.Instance().LoadLevel(level);
        }
    }
}
