/*
 * Exposes the last DemoManager to run Awake through the static Instance, which is null before any
 * Awake.
 */
using UnityEngine;

public class DemoManager : MonoBehaviour {

    /// <summary>
    /// Singleton Model
    /// </summary>
    private DemoManager()
    {
    }

    static DemoManager _instance;

    public static DemoManager Instance
    {
        get { return _instance;  }
    }

    private void Awake()
    {
        _instance = this;
    }
}
