/*
 * Declares reusable void callback delegate types that take zero to three typed arguments.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public delegate void VoidDelegate();

public delegate void VoidDelegate<T>(T t);

public delegate void VoidDelegate<T, V>(T t, V v);

public delegate void VoidDelegate<T, V, U>(T t, V v, U u);
