using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DontDestroyObj : MonoBehaviour {
    private void Awake()
    {
        // The whole GameObject and its children persist across scene loads; loading this scene
        // again makes another copy.
        DontDestroyOnLoad(gameObject);
    }
    // Update is called once per frame
    void Update () {
    }
}
