// Stand-in for the game's ad services (SDK, ADType, AdsControl). No ad is fetched or shown: each
// request is recorded in Shown, where the host and the tests read it. A rewarded video plays to
// its end and calls its first callback on the next frame, when it closes; VideosUnavailable, set
// only by a test's own call, makes videos unavailable: then the second callback runs and
// GetRewardAvailable answers false.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ADType
{
    Banner,
    Interstitial,
    Forced,
    互推更多游戏图标,
    开始界面横道插屏,
    获胜横幅,
    东西,
}

public static class AdsRecord
{
    public static readonly List<string> Shown = new List<string>();
    public static bool VideosUnavailable;
}

public class SDK
{
    static readonly SDK instance = new SDK();
    public static SDK GetInstence() => instance;
    public static void ShowAD(ADType type) => AdsRecord.Shown.Add(type.ToString());

    public void ShowADVideo(Action onRewarded, Action onFailed)
    {
        if (AdsRecord.VideosUnavailable) { AdsRecord.Shown.Add("video unavailable"); onFailed?.Invoke(); return; }
        AdsRecord.Shown.Add("rewarded video");
        new GameObject("rewarded video").AddComponent<VideoEnd>().onEnd = onRewarded;
    }
}

// The video on screen: it closes on the frame after it starts.
class VideoEnd : MonoBehaviour
{
    public Action onEnd;
    void Update()
    {
        Destroy(gameObject);
        onEnd?.Invoke();
    }
}

public class AdsControl
{
    public static AdsControl Instance { get; } = new AdsControl();
    public void ShowBanner() => AdsRecord.Shown.Add("banner");
    public void showAds() => AdsRecord.Shown.Add("interstitial");
    public bool GetRewardAvailable() => !AdsRecord.VideosUnavailable;
    public void ShowRewardVideo() { if (GetRewardAvailable()) AdsRecord.Shown.Add("rewarded video"); }
}
