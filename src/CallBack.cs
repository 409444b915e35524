using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Shared delegate shapes for callbacks with zero to three arguments.
/// </summary>
public delegate void CallBack();

public delegate void CallBack<T>(T t);

public delegate void CallBack<T, V>(T t, V v);

public delegate void CallBack<T, V, U>(T t, V v, U u);
