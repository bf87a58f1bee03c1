/*
 * Static bridge from C# to a Java ad class through AndroidJavaClass. Each method first checks that
 * the game runs on Android and otherwise returns at once, with readiness queries returning false,
 * so callers need no platform checks of their own. Show, hide and readiness calls forward to
 * static Java methods by name; initTTArg passes the app and ad slot IDs along with the current
 * activity.
 */
using UnityEngine;

public class TTAD_Android : MonoBehaviour
{
    /// <summary>
    /// Created only on Android by the static constructor; elsewhere it stays null, and every method
    /// returns before touching it.
    /// </summary>
    static AndroidJavaClass androidCall;

    /// <summary>
    /// Runs once before the class is first used, resolving the Java class by its fully qualified
    /// name.
    /// </summary>
    static TTAD_Android()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        AndroidJavaObject currentActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall = new AndroidJavaClass("com.norvario.toutiaoad.TT_AD");   //java类名
    }
    /// <summary>
    /// Forwards the current activity followed by the seven strings to the Java init method in
    /// exactly the parameter order shown, so the Java signature must match that order.
    /// </summary>
    public static void initTTArg(string APP_ID,string BannerCodeID, string CubeCodeID, string InterteristalCodeID, string FullScreenVideoCodeID, string RewardVideoCodeID, string APP_Name)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        AndroidJavaObject currentActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall.CallStatic("init", currentActivity, APP_ID, BannerCodeID, CubeCodeID, InterteristalCodeID, FullScreenVideoCodeID, RewardVideoCodeID, APP_Name);  //java方法名
    }
    //加载激励视频广告
    public static void LoadRewardAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
    }
    //显示激励视频广告
    public static void ShowRewardAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        AndroidJavaObject currentActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall.CallStatic("showRewardAd");  //java方法名
    }
    //检查激励视频广告是否准备好了
    public static bool IsRewardAdLoadReady()
    {
        // Defaults to false so non-Android builds always report not ready.
        bool bRet = false;
        if (Application.platform != RuntimePlatform.Android)
            return bRet;

        // CallStatic is a synchronous call into Java whose boolean result is returned directly.
        bRet = androidCall.CallStatic<bool>("IsRewardAdReady");  //java方法名
        return bRet;
    }

    public static void LoadBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
    }
    public static void ShowBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        // Banner and cube ads each have separate show and hide calls mapped to distinct Java
        // methods.
        androidCall.CallStatic("showBannerAd");  //java方法名
    }
    public static void HideBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        androidCall.CallStatic("hideBannerAd");  //java方法名
    }
    public static void LoadInterteristalAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
    }
    public static void ShowIntertertalAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        androidCall.CallStatic("showInterteristalAd");  //java方法名
    }
    /// <summary>
    /// Targets a second interstitial placement, whose readiness is checked by
    /// IsInterstitialLoadReady2.
    /// </summary>
    public static void ShowIntertertalAd2()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        androidCall.CallStatic("showInterteristalAd2");  //java方法名
    }
    public static void showFullScreenVideoAd() //全屏视频
    {
        if (Application.platform != RuntimePlatform.Android)
            return;             
        // Full-screen video has no readiness query in this class.
        androidCall.CallStatic("showFullScreenVideoAd");
    }
    public static void LoadCubeAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        return;
    }
    public static void ShowCubeAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        androidCall.CallStatic("showCubeAd");  //java方法名
    }
    public static void HideCubeAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        androidCall.CallStatic("hideCubeAd");  //java方法名
    }

    //检查Banner是否准备好了
    public static bool IsBannerLoadReady()
    {
        bool bRet = false;
        if (Application.platform != RuntimePlatform.Android)
            return bRet;

        bRet = androidCall.CallStatic<bool>("IsBannerLoadReady");  //java方法名
        return bRet;
    }

    //检查插屏是否准备好了
    public static bool IsInterstitialLoadReady()
    {
        bool bRet = false;
        if (Application.platform != RuntimePlatform.Android)
            return bRet;

        bRet = androidCall.CallStatic<bool>("IsInterstitialLoadReady");  //java方法名
        return bRet;
    }
    //检查插屏2是否准备好了
    public static bool IsInterstitialLoadReady2()
    {
        bool bRet = false;
        if (Application.platform != RuntimePlatform.Android)
            return bRet;

        bRet = androidCall.CallStatic<bool>("IsInterstitialLoadReady2");  //java方法名
        return bRet;
    }
    //检查cube banner是否准备好了
    public static bool IsCubeAdLoadReady()
    {
        bool bRet = false;
        if (Application.platform != RuntimePlatform.Android)
            return bRet;

        bRet = androidCall.CallStatic<bool>("IsCubeAdLoadReady");  //java方法名
        return bRet;
    }
}
