// Stand-in for the ad mediation SDK: the ad formats. A load answers its listener at once and makes
// the ad ready; a show uses it up and runs the interaction callbacks in order.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public class ABURewardVideoAd
    {
        static LoadedAd Ad { get { return AdSdkStandIn.Reward; } }

        public static void LoadRewardVideoAd(ABUAdUnit unit, ABURewardVideoAdCallback callback)
        {
            Ad.Load(unit);
            callback.OnRewardVideoAdLoad(unit);
            callback.OnRewardVideoAdCached();
        }

        public static bool isReady() { return Ad.Ready; }

        public static void ShowRewardVideoAd(ABURewardAdInteractionCallback callback)
        {
            if (!Ad.Take()) return;
            callback.OnAdShow();
            callback.OnRewardVerify(true);
            callback.OnVideoComplete();
            callback.OnAdClose();
        }

        public static string GetPreEcpm() { return Ad.Ecpm; }
        public static string GetAdNetworkRitId() { return Ad.RitId; }
        public static string GetAdRitInfoAdnName() { return Ad.AdnName; }
        /// <summary>1: the winning ad was bid for (0 when nothing was loaded).</summary>
        public static int GetBildingByShowEcpm() { return Ad.Unit == null ? 0 : 1; }
        /// <summary>"&lt;code id&gt;-&lt;loads of this format&gt;".</summary>
        public static string GetRequestByShowEcpm() { return Ad.Unit == null ? "" : Ad.Unit.codeId + "-" + Ad.Loads; }
        /// <summary>The network's number: 1 (pangle), 0 when nothing was loaded.</summary>
        public static int GetAdPlaformByShowEcpm() { return Ad.Unit == null ? 0 : 1; }
    }

    public class ABUFullScreenVideoAd
    {
        static LoadedAd Ad { get { return AdSdkStandIn.FullScreen; } }

        public static void LoadFullScreenVideoAd(ABUAdUnit unit, ABUFullScreenVideoAdCallback callback)
        {
            Ad.Load(unit);
            callback.OnFullScreenVideoAdLoad(unit);
            callback.OnFullScreenVideoAdCached();
        }

        public static bool isReady() { return Ad.Ready; }

        public static void ShowFullVideoAdWithRitScene(ABUFullScreenVideoAdInteractionCallback callback, Dictionary<string, object> extraInfo)
        {
            if (!Ad.Take()) return;
            callback.OnAdShow();
            callback.OnAdClose();
        }

        public static string GetPreEcpm() { return Ad.Ecpm; }
        public static string GetAdNetworkRitId() { return Ad.RitId; }
        public static string GetAdRitInfoAdnName() { return Ad.AdnName; }
    }

    public class ABUInterstitialAd
    {
        static LoadedAd Ad { get { return AdSdkStandIn.Interstitial; } }

        public static void LoadInterstitialAd(ABUAdUnit unit, ABUInterstitialAdCallback callback)
        {
            Ad.Load(unit);
            callback.OnInterstitialAdLoad(unit);
        }

        public static bool isReady() { return Ad.Ready; }

        public static void ShowInteractionAd(ABUInterstitialAdInteractionCallback callback)
        {
            if (!Ad.Take()) return;
            callback.OnAdShow();
            callback.OnAdDismiss();
        }

        public static string GetPreEcpm() { return Ad.Ecpm; }
        public static string GetAdNetworkRitId() { return Ad.RitId; }
        public static string GetAdRitInfoAdnName() { return Ad.AdnName; }
    }

    public class ABUInterstitialFullAd
    {
        static LoadedAd Ad { get { return AdSdkStandIn.InterstitialFull; } }

        public static void LoadInterstitialFullAd(string codeId, string userId, ABUInterstitialFullAdCallback callback)
        {
            ABUAdUnit unit = new ABUAdUnit.Builder(1).SetCodeId(codeId).SetUserID(userId).Build();
            Ad.Load(unit);
            callback.OnInterstitialFullAdLoad(unit);
            callback.OnInterstitialFullCached();
        }

        public static bool isReady() { return Ad.Ready; }
        public static string GetPreEcpm() { return Ad.Ecpm; }
        public static string GetAdNetworkRitId() { return Ad.RitId; }
        public static string GetAdRitInfoAdnName() { return Ad.AdnName; }

        public static void ShowInteractionAd(ABUInterstitialFullAdInteractionCallback callback)
        {
            if (!Ad.Take()) return;
            callback.OnAdShow();
            callback.OnAdDismiss();
        }
    }

    public class ABUSplashAd
    {
        static LoadedAd Ad { get { return AdSdkStandIn.Splash; } }

        public static void LoadSplashAd(ABUAdUnit unit, ABUSplashAdListener listener, int timeout)
        {
            Ad.Load(unit);
            listener.OnSplashAdLoad(new ABUSplashAd());
        }

        /// <summary>Safe pass-through data for one network; the stand-in has no network to pass it to.</summary>
        public static void SetUserData(ABUAdnType adnType, string appId, string posId) { }

        public static void ShowSplashAd(ABUSplashAdInteractionListener listener)
        {
            if (!Ad.Take()) return;
            listener.OnAdShow();
            listener.OnAdClose();
        }

        public static string GetPreEcpm() { return Ad.Ecpm; }
        public static string GetAdNetworkRitId() { return Ad.RitId; }
        public static string GetAdRitInfoAdnName() { return Ad.AdnName; }
    }

    public class ABUBannerAd
    {
        static LoadedAd Ad { get { return AdSdkStandIn.Banner; } }

        /// <summary>A banner is on the screen (from its load until CloseBannerAd).</summary>
        public static bool IsShown { get; internal set; }

        /// <summary>Loads and shows: load callback, then show callback.</summary>
        public static void LoadBannerAd(ABUAdUnit unit, ABUBannerAdCallback callback, ABUBannerAdInteractionCallback interaction)
        {
            Ad.Load(unit);
            callback.OnBannerAdLoad(new ABUBannerAd());
            IsShown = true;
            interaction.OnAdShow();
        }

        /// <summary>Takes the shown banner off the screen; calls nothing back.</summary>
        public static void CloseBannerAd() { IsShown = false; }

        public static string GetAdRitInfoAdnName() { return Ad.AdnName; }
        /// <summary>Layout settings per network; the stand-in draws no banner.</summary>
        public static void SetParamsByAdnName() { }
    }

    public class ABUNativeAd
    {
        /// <summary>A native ad is on the screen (from ShowNativeAd until CloseNativeAd).</summary>
        public static bool IsShown { get; internal set; }

        readonly bool express;
        ABUNativeAdInteractionCallback listener;

        ABUNativeAd(bool express) { this.express = express; }

        /// <summary>Hands the listener the unit's ad count of ads, as a Java list and a C# list.</summary>
        public static void LoadNativeAd(ABUAdUnit unit, ABUFeedAdListener listener)
        {
            List<ABUNativeAd> ads = new List<ABUNativeAd>();
            for (int i = 0; i < unit.adCount; i++) ads.Add(new ABUNativeAd(unit.expressIfCan));
            listener.OnFeedAdLoad(new AndroidJavaObject(new JavaList(ads)), ads);
        }

        /// <summary>Takes the shown native ad off the screen; calls nothing back.</summary>
        public static void CloseNativeAd() { IsShown = false; }

        public bool GetIsExpress() { return express; }

        public void SetAdInteractionListener(ABUNativeAdInteractionCallback listener) { this.listener = listener; }

        public void ShowNativeAd(int x, int y, int type)
        {
            IsShown = true;
            if (listener != null) listener.OnAdShow(0);
        }
    }
}
