// Stand-in for the ad mediation SDK: the callback interfaces the game's listeners implement.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public interface ABURewardVideoAdCallback
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(object ad);
        void OnRewardVideoAdCached();
    }

    public interface ABURewardAdInteractionCallback
    {
        void OnAdShow();
        void OnViewRenderFail(int code, string message);
        void OnRewardVerifyFail();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError(int errCode, string errMsg);
        void OnRewardVerify(bool rewardVerify);
        void OnSkippedVideo();
        void OnWaterfallRitFillFail(string fillFailMessageInfo);
        void OnAdShowFailed(int errcode, string errorMsg);
    }

    public interface ABUNativeAdCallback
    {
        void OnError(int code, string message);
        void OnNativeAdLoad(ABUNativeAd nativeAd);
        void OnWaterfallRitFillFail(string fillFailMessageInfo);
    }

    public interface ABUFeedAdListener
    {
        void OnError(int code, string message);
        void OnFeedAdLoad(AndroidJavaObject list, List<ABUNativeAd> nativeAds);
        void OnWaterfallRitFillFail(string fillFailMessageInfo);
    }

    public interface ABUNativeAdInteractionCallback
    {
        void OnAdClicked(int index);
        void OnAdShow(int index);
        void OnAdDismiss(int index);
        void OnRenderFail(string msg, int code);
        void OnRenderSuccess(float width, float height);
    }

    public interface ABUFullScreenVideoAdCallback
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(object ad);
        void OnFullScreenVideoAdCached();
    }

    public interface ABUFullScreenVideoAdInteractionCallback
    {
        void OnViewRenderFail(int code, string message);
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError(int errCode, string errMsg);
        void OnSkippedVideo();
        void OnWaterfallRitFillFail(string fillFailMessageInfo);
        void OnAdShowFailed(int errcode, string errorMsg);
    }

    public interface ABUInterstitialAdCallback
    {
        void OnError(int code, string message);
        void OnInterstitialAdLoad(object ad);
    }

    public interface ABUInterstitialAdInteractionCallback
    {
        void OnAdClicked();
        void OnAdShow();
        void OnAdDismiss();
        void OnWaterfallRitFillFail(string fillFailMessageInfo);
        void OnAdShowFailed(int errcode, string errorMsg);
    }

    public interface ABUInterstitialFullAdCallback
    {
        void OnError(int code, string message);
        void OnInterstitialFullAdLoad(object ad);
        void OnInterstitialFullCached();
    }

    public interface ABUInterstitialFullAdInteractionCallback
    {
        void OnAdClicked();
        void OnAdShow();
        void OnAdDismiss();
        void OnWaterfallRitFillFail(string fillFailMessageInfo);
        void OnAdShowFailed(int errcode, string errorMsg);
    }

    public interface ABUSplashAdListener
    {
        void OnError(int code, string message);
        void OnSplashAdLoad(ABUSplashAd ad);
        void OnAdLoadTimeout();
    }

    public interface ABUSplashAdInteractionListener
    {
        void OnAdClicked();
        void OnAdShow();
        void OnAdSkip();
        void OnAdTimeOver();
        void OnAdClose();
        void OnWaterfallRitFillFail(string fillFailMessageInfo);
        void OnAdShowFailed(int errcode, string errorMsg);
    }

    public interface ABUBannerAdCallback
    {
        void OnError(int code, string message);
        void OnBannerAdLoad(ABUBannerAd ad);
        void OnWaterfallRitFillFail(string fillFailMessageInfo);
    }

    public interface ABUBannerAdInteractionCallback
    {
        void OnAdClicked();
        void OnAdShow();
        void OnAdDismiss();
    }

    public interface ABUAppDownloadCallback
    {
        void OnIdle();
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }
}
