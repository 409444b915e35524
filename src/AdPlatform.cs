/*
 * Enumerates two ad platforms that a caller can select between.
 */
using UnityEngine;

public enum AdPlatform
{
    Google,
    Chartboost
}
