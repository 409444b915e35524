/*
 * Stores the mission level to open next on the GameManager object and starts the scene change to
 * it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MissionsManager : MonoBehaviour
{
    private static MissionsManager instance;

    [HideInInspector]
    public MissionLevel NextLevel = MissionLevel.StartScene;

    private MissionsManager()
    {
        
    }

    public static MissionsManager Instance()
    {
        if (!instance)
        {
            // Requires an object named GameManager in the loaded scenes; the component is added
            // there on first use.
            GameObject obj = GameObject.Find("GameManager");
            MissionsManager manager = obj.GetComponent<MissionsManager>();
            if (manager == null)
            {
                obj.AddComponent<MissionsManager>();
            }
            instance = obj.GetComponent<MissionsManager>();
        }
        return instance;
    }


    // Use this for initialization
    void Start()
    {
    }

    public void LoadLevel(MissionLevel lv)
    {
        // NextLevel is stored before loading, and build index 1 is loaded whatever lv is, so the
        // choice of level travels only through this field.
        NextLevel = lv;
        /**
            * 不需要使用枚举, 已经关联了场景列表
            */
        SceneManager.LoadScene(1);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
