// Stand-in for the ad mediation SDK: installing it (the Java classes the game opens), the ecpm it
// reports, the state of the loaded ads, and the Java-side AdManager / FeedAdManager.
using System.Collections;
using UnityEngine;

namespace ByteDance.Union
{
    public static class AdSdkStandIn
    {
        public const string DefaultEcpm = "100.00";
        /// <summary>The ecpm every loaded ad reports; back to DefaultEcpm on EngineLoop.Reset.</summary>
        public static string Ecpm = DefaultEcpm;

        internal static readonly LoadedAd Reward = new LoadedAd(), FullScreen = new LoadedAd(),
            Interstitial = new LoadedAd(), InterstitialFull = new LoadedAd(), Splash = new LoadedAd(),
            Banner = new LoadedAd();

        /// <summary>Binds the Java classes the game opens. ABUAdSDK does it on first use; call it
        /// before the game's first ad command (a native express load opens FeedAdManager first).</summary>
        public static void Install()
        {
            AndroidJavaClass.Register("com.bytedance.ad.sdk.mediation.AdManager", typeof(MediationAdManager));
            AndroidJavaClass.Register("com.bytedance.ad.sdk.mediation.FeedAdManager", typeof(MediationFeedAdManager));
            EngineLoop.OnReset -= Reset;
            EngineLoop.OnReset += Reset;
        }

        static void Reset()
        {
            Ecpm = DefaultEcpm;
            Reward.Clear(); FullScreen.Clear(); Interstitial.Clear(); InterstitialFull.Clear(); Splash.Clear(); Banner.Clear();
            ABUBannerAd.IsShown = false;
            ABUNativeAd.IsShown = false;
            MediationAdManager.ApkReceiverRegistered = false;
        }
    }

    /// <summary>The last unit loaded for one ad format and whether it can still be shown.</summary>
    internal sealed class LoadedAd
    {
        public ABUAdUnit Unit;
        public bool Ready;
        public int Loads;

        public void Load(ABUAdUnit unit) { Unit = unit; Ready = true; Loads++; }
        /// <summary>Starts a show: false when nothing is ready, else the ad is used up.</summary>
        public bool Take() { if (!Ready) return false; Ready = false; return true; }
        public void Clear() { Unit = null; Ready = false; Loads = 0; }

        public string Ecpm { get { return Unit == null ? "" : AdSdkStandIn.Ecpm; } }
        public string RitId { get { return Unit == null ? "" : Unit.codeId; } }
        public string AdnName { get { return Unit == null ? "" : "pangle"; } }
    }

    /// <summary>Java class com.bytedance.ad.sdk.mediation.AdManager: statics, and the manager object
    /// ABUAdSDK.GetAdManager() hands out.</summary>
    public class MediationAdManager
    {
        /// <summary>Between ReceiverApk and unReceiverApk (a rewarded video on screen).</summary>
        public static bool ApkReceiverRegistered { get; internal set; }

        public static string GetEcpmByLoad() { return AdSdkStandIn.Reward.Ecpm; }
        public static void ReceiverApk() { ApkReceiverRegistered = true; }
        public static void unReceiverApk() { ApkReceiverRegistered = false; }

        public MediationVideoOption getTTVideoOption(bool useExpress2IfCanForGDT, bool muted)
        {
            return new MediationVideoOption();
        }

        public MediationVideoOption getRewardTTVideoOption(bool muted)
        {
            return new MediationVideoOption();
        }

        public object getAdmobNativeAdOptions() { return new object(); }
    }

    public class MediationVideoOption { }

    /// <summary>Java class com.bytedance.ad.sdk.mediation.FeedAdManager: the express feed frame,
    /// the screen's width and two thirds of it high.</summary>
    public static class MediationFeedAdManager
    {
        public static int SetAdFrameW() { return Screen.width; }
        public static int SetAdFrameH() { return Screen.width * 2 / 3; }
    }

    /// <summary>A java.util.List handed to the game (size, get).</summary>
    public class JavaList
    {
        readonly IList items;
        public JavaList(IList items) { this.items = items; }
        public int size() { return items.Count; }
        public object get(int index) { return items[index]; }
    }
}
