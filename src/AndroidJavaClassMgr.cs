/*
 * A single shared instance that fetches Unity's current Android activity, building a new
 * UnityPlayer AndroidJavaClass on every call.
 */
using UnityEngine;

public class AndroidJavaClassMgr
{
    public static readonly AndroidJavaClassMgr Instance = new AndroidJavaClassMgr();

    public AndroidJavaObject GetCurrentActivity()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }
}
