/*
 * Debug overlay that survives scene loads. It captures plain Log messages into a rolling on-screen
 * list, measures frames per second, lets a button be dragged and sets static test flags from key
 * presses. Start subscribes to Application.logMessageReceived and OnDestroy unsubscribes, so the
 * handler never outlives the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TestTool : MonoBehaviour , IDragHandler
{
    /// <summary>
    ///     日志组件开关
    /// </summary>
    public bool ShowLog = true;

    /// <summary>
    /// 屏幕上显示的log
    /// </summary>
    private int logCount = 16;
    /// <summary>
    /// 记录log的字符串
    /// </summary>
    private string LogString = string.Empty;
    /// <summary>
    /// 记录log的队列
    /// </summary>
    private Queue<string> logQueue = new Queue<string>();

    public GameObject TestButton;

    public Camera TestCamera;


    /// <summary>
    /// 临时
    /// </summary>
    public static bool isNeedBonus = false;
    public static bool isNeedBigWin;
    public static bool isNeedFreeSpin;
    public static bool isNeedFiveKind;
    public static bool isNeedJackpot;

    private RectTransform _rect;
    private Vector2 _vec;

    private double lastInterval;
    private int frames;
    float updateInterval = 0.5f;
    private float fps;

    
    void Start ()
    {
        DontDestroyOnLoad (gameObject);
        Application.logMessageReceived += WriteUnityLog;
        _rect = GetComponent<RectTransform>();

        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    private void OnDestroy()
    {
        Application.logMessageReceived -= WriteUnityLog;
    }

    public void OpenMenu()
    {
    }


    public void OnDrag(PointerEventData eventData)
    {
        // Converts the pointer's screen position into _rect's local space through TestCamera and
        // moves TestButton there.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_rect, Input.mousePosition, TestCamera, out _vec);
        TestButton.transform.localPosition = _vec;
    }


    /// <summary>
    /// log打印 入栈 出栈
    /// </summary>
    /// <param name="log">打印信息</param>
    /// <param name="stackTrace"></param>
    /// <param name="type">打印类型</param>
    private void WriteUnityLog(string log, string stackTrace, LogType type)
    {
        // Warnings, errors, asserts and exceptions are ignored; only LogType.Log reaches the
        // queue.
        if (!ShowLog || type != LogType.Log) return;
        WriteInLogQueue(log);
    }

    /// <summary>
    /// log入栈
    /// </summary>
    /// <param name="log"></param>
    private void WriteInLogQueue(string log)
    {
        logQueue.Enqueue(log);
        while (logQueue.Count > logCount) { logQueue.Dequeue(); }
        // The whole display string is rebuilt from the queue, with a line break before each entry.
        LogString = string.Empty;
        foreach (var l in logQueue)
        {
            LogString = LogString + "\r\n" + l;
        }
    }


    private void Update()
    {
        frames++;
        float curInterval = Time.realtimeSinceStartup;
        // Averages over at least half a second; for example, 31 frames across 0.52 seconds gives
        // about 59.6.
        if (curInterval > lastInterval + updateInterval)
        {
            fps = (float)(frames / (curInterval - lastInterval));
            frames = 0;
            lastInterval = curInterval;
        }
        
        #region TheBONUSGameProduction
        if (Input.GetKeyDown(KeyCode.B))
        {
            isNeedBonus = true;
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            isNeedBigWin = true;
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            isNeedFreeSpin = true;
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            isNeedFiveKind = true;
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            isNeedJackpot = true;
        }
        #endregion
    }

    private void OnGUI()
    {
        if (ShowLog)
        {
            GUIStyle fontStyle = new GUIStyle();
            fontStyle.fontSize = 24;
            fontStyle.normal.textColor = Color.red;
            // Draws the log text in red at size 24 inside a 1000 by 1000 box anchored at the
            // top-left corner.
            GUI.Label(new Rect(0, 0, 1000, 1000), LogString, fontStyle);
        }
    }
}
