/*
 * Wraps the TTAD_Android ad calls. The ready checks and show calls pass straight through, and
 * PlayRewardedVideo keeps one reward callback that the SDK's onRewardVerify message consumes.
 */
using System;

/// <summary>
/// 广告：经 TTAD_Android 走头条广告 SDK；SDK 看完激励视频后向本物体发 onRewardVerify
/// </summary>
public class ADManager : GetInstance<ADManager>
{
    Action onReward;

    void Awake()
    {
        TTAD_Android.initTTArg("5041382", "941382001", "941382002", "941382003", "941382004", "941382005", "皮皮猫");
    }

    public bool RewardedVideoReady()
    {
        return TTAD_Android.IsRewardAdLoadReady();
    }

    public void PlayRewardedVideo(Action onReward)
    {
        this.onReward = onReward;
        TTAD_Android.ShowRewardAd();
    }

    //SDK 回调：激励视频看完
    void onRewardVerify(string verify)
    {
        // The callback is taken and cleared before the check, so it runs at most once and only on
        // "true"; a later verify finds nothing to run.
        Action cb = onReward;
        onReward = null;
        if (verify == "true" && cb != null)
        {
            cb();
        }
    }

    public bool InterstitialReady()
    {
        return TTAD_Android.IsInterstitialLoadReady();
    }

    public void showInter()
    {
        TTAD_Android.ShowIntertertalAd();
    }
}
