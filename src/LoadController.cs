/*
 * Starts loading the scene named by MissionsManager's NextLevel when a GameManager object exists,
 * and otherwise scene index 0, exposing the operation as Async.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadController : MonoBehaviour {

    public AsyncOperation Async;


    void Start ()
    {
        if (GameObject.Find("GameManager"))
        {
            Async = SceneManager.LoadSceneAsync(MissionsManager.Instance().NextLevel.ToString());
        }
        else
        {
            Async = SceneManager.LoadSceneAsync(0);
        }
    }

}
