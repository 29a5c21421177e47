/*
 * Records once, on Initialize, whether the game runs on iOS or Android. Until then isMobile is
 * false and isPC is true.
 */
using UnityEngine;

public static class App
{
    static bool _isMobile = false;
    static bool _initialized = false;

    public static bool initialized { get { return _initialized; } }
    public static bool isMobile { get { return _isMobile; } }
    public static bool isPC { get { return !_isMobile; } }

    public static void Initialize()
    {
        _initialized = true;
        _isMobile = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
    }
}
