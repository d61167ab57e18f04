// Ads: AdFunctionScript's commands and their callbacks, the interstitial by rate, the
// wait for a video still loading, the warnings (skip, ban countdown, warning) that SetMessageError
// picks, the ad cool-downs and the TopOn manager's events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ByteDance.Union;
using ET;
using UnityEngine;
using Xunit;

public class AdTests : IDisposable
{
    const string Shown = "<Unity Log>...InterstitialAd OnAdShow";
    const string Warning = "ThreeLevelPanel/Panel/";
    /// <summary>
    /// Gets the text of every log message raised while this test instance is subscribed. xUnit
    /// makes a new instance per test, so the list starts empty each time.
    /// </summary>
    readonly List<string> log = new List<string>();
    /// <summary>
    /// The shared singleton, so flags such as isLoading and the load-success statics persist from
    /// one FunctionDispatch call to the next within a test.
    /// </summary>
    static AdFunctionScript Ad { get { return Singeton<AdFunctionScript>.Instance; } }

    /// <summary>
    /// RewardTests.Fresh runs before the log handler is attached and again after it is removed, so
    /// each test starts and ends from the same state.
    /// </summary>
    public AdTests()
    {
        RewardTests.Fresh();
        Application.logMessageReceived += Collect;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Collect;
        RewardTests.Fresh();
    }

    void Collect(string text, string stackTrace, LogType type) { log.Add(text); }

    /// <summary>
    /// Counts exact matches only; lines that merely contain the text are not counted.
    /// </summary>
    int Count(string line) { return log.Count(l => l == line); }

    [Fact]
    public void RewardedCommandsLoadThenShowFillVideoInfoAndReportTheEcpm()
    {
        Play.Login();
        Ad.FunctionDispatch("reward_show");
        // Showing before any load gives only a toast.
        Assert.Equal("请先加载广告或等广告加载完成", Play.Toast);

        // Zeroed so the count that follows covers only these three loads.
        AdFunctionScript.request_count = 0;
        foreach (string load in new[] { "reward_express_h", "reward_normal_v", "reward_express_v" })
        {
            // Each load starts from isLoading 0, and each must leave it at 2 with the load flagged
            // as successful.
            Ad.isLoading = 0;
            Ad.FunctionDispatch(load);
            Assert.Equal(2, Ad.isLoading);
            Assert.True(AdFunctionScript.rewardVideoAdLoadSuccess);
        }
        Assert.Equal(1, AdFunctionScript.request_count);     // only reward_express_v is counted
        Assert.Equal(AdSdkStandIn.DefaultEcpm, VideoInfo.mCpm);

        // The ecpm changes between load and show: mCpm keeps the load-time default, while the show
        // reports 55.50.
        AdSdkStandIn.Ecpm = "55.50";
        Ad.FunctionDispatch("reward_show");
        // A show resets the load state to 0 and not-loaded, counts one server request and zeroes
        // request_count.
        Assert.Equal(0, Ad.isLoading);
        Assert.False(AdFunctionScript.rewardVideoAdLoadSuccess);
        Assert.Equal(1, AdFunctionScript.request_server_count);
        Assert.Equal(0, AdFunctionScript.request_count);
        Assert.Equal("55.50", VideoInfo.ecpm);
        Assert.Equal(AdInfo.JL, VideoInfo.aid);
        Assert.Equal("pangle", VideoInfo.platformName);
        Assert.Equal("1", VideoInfo.qid);
        Assert.Equal(1, VideoInfo.rewardVerify);
        // The show times are copied from the timers, and show_etime_point is timer_end parsed as a
        // number; the cool-down checks measure from it.
        Assert.Equal(VideoInfo.timer_start, VideoInfo.show_stime);
        Assert.Equal(VideoInfo.timer_end, VideoInfo.show_etime);
        Assert.Equal(long.Parse(VideoInfo.timer_end), VideoInfo.show_etime_point);
        Assert.False(MediationAdManager.ApkReceiverRegistered);
        Assert.False(ABUBannerAd.IsShown);
        // The id stays empty right after the show and becomes a digit string only after half a
        // second passes.
        Assert.Equal("", VideoInfo.id);
        Play.Wait(0.5f);
        Assert.Matches("^[0-9]+$", VideoInfo.id);             // addPreEcpm's record (load-time ecpm)
        Ad.FunctionDispatch("reward_show");                   // one load, one show
        Assert.Equal("请先加载广告或等广告加载完成", Play.Toast);
    }

    [Fact]
    public void OtherAdCommandsRunToTheirCallbacks()
    {
        Play.Login();
        // A single command both loads and shows, so one close is logged. The later fullscreen_show
        // finds nothing cached and toasts without logging a second close.
        Ad.FunctionDispatch("fullscreen_express_v");         // loads, shows once cached
        Assert.Equal(1, Count("<Unity Log>...FullScreenVideoAd close"));
        Ad.FunctionDispatch("fullscreen_show");
        Assert.Equal("请先加载广告或等待广告加载完成", Play.Toast);
        Assert.Equal(1, Count("<Unity Log>...FullScreenVideoAd close"));

        Ad.FunctionDispatch("interstitial_full_show");       // the main screen preloaded one
        Assert.Equal(1, Count(Shown));
        Assert.True(AdFunctionScript.interstitialFullAdLoadSuccess);   // the next one is preloaded
        Ad.FunctionDispatch("interstitial_load");
        Assert.True(ABUInterstitialAd.isReady());
        // One load feeds one show: of the two shows, only the first is counted, taking the total
        // from 1 to 2, and afterwards nothing is ready.
        Ad.FunctionDispatch("interstitial_show");
        Ad.FunctionDispatch("interstitial_show");
        Assert.Equal(2, Count(Shown));
        Assert.False(ABUInterstitialAd.isReady());

        // Two loads and three shows give two shown splashes; the second show comes after the
        // normal load was already used.
        Ad.FunctionDispatch("splash_normal_load");
        Ad.FunctionDispatch("splash_show");
        Ad.FunctionDispatch("splash_show");
        Ad.FunctionDispatch("splash_express_load");
        Ad.FunctionDispatch("splash_show");
        Assert.Equal(2, Count("<Unity Log>...SplashAd show"));

        ABUNativeAd.CloseNativeAd();
        foreach (string native in new[] { "native_render", "native_express" })
        {
            // Cleared before each native command so the assertions see only the ad that command
            // loaded.
            AdFunctionScript.FeedAdListener.ad = null;
            AdFunctionScript.isShowNativeAds = false;         // kept until asked for
            Ad.FunctionDispatch(native);
            Assert.NotNull(AdFunctionScript.FeedAdListener.ad);
            Assert.True(AdFunctionScript.FeedAdListener.adValid);
            Assert.False(ABUNativeAd.IsShown);
        }
        AdFunctionScript.isShowNativeAds = true;              // asked for while none was loaded: shown at once
        Ad.FunctionDispatch("native_express");
        Assert.True(ABUNativeAd.IsShown);
        Assert.False(AdFunctionScript.FeedAdListener.adValid);

        // With no banner wanted the loaded banner is closed at once; with one wanted it stays
        // shown.
        BannerAdMng.isShowBanner = false;                     // a banner not wanted now is closed at once
        Ad.FunctionDispatch("banner_load_show");
        Assert.False(ABUBannerAd.IsShown);
        BannerAdMng.isShowBanner = true;
        Ad.FunctionDispatch("banner_load_show");
        Assert.True(ABUBannerAd.IsShown);

        // privacyConfig is nulled through reflection before the three set_privacy_config calls.
        // The three logged configurations differ as asserted below, the third with longitude 0.
        typeof(AdFunctionScript).GetField("privacyConfig", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ad, null);
        // The unknown command is dispatched with the rest; only the logged lines are checked.
        foreach (string c in new[] { "set_privacy_config", "set_privacy_config", "set_privacy_config", "set_theme_night",
            "set_userSegment", "visiable_test_tool", "get_system_location_privilege", "no_such_command" })
            Ad.FunctionDispatch(c);
        string[] privacy = log.Where(l => l.Contains("SetPrivacyConfig")).ToArray();
        Assert.Equal(3, privacy.Length);
        Assert.Contains("limitPersonalAds:False；canUseLocation:False；SetLongitude:0.5", privacy[0]);
        Assert.Contains("limitPersonalAds:True；canUseLocation:True；SetLongitude:0.5", privacy[1]);
        Assert.Contains("limitPersonalAds:False；canUseLocation:False；SetLongitude:0；", privacy[2]);
        Assert.Contains("<Unity Log>themeStatus change to: ABUAdSDKThemeStatusNight", log);
        Assert.Contains(log, l => l.Contains("userID:1234, channel:Apple, age:30"));
        Assert.Contains("<Unity Log>开启可视化测试工具", log);
    }

    [Fact]
    public void ReviewBuildIgnoresEveryCommandAndStatus2BlocksNativeAndFullInterstitial()
    {
        Play.Login();
        // Under status 2 both native commands keep no ad, and the ready full interstitial is not
        // shown. A fresh full-interstitial load also fails, while the rewarded load still reaches
        // isLoading 2.
        GlobalOperate.SetUserData("accountstatus", "2");
        AdFunctionScript.FeedAdListener.ad = null;
        Ad.FunctionDispatch("native_express");
        Ad.FunctionDispatch("native_render");                 // loads, but keeps no ad for status 2
        Assert.Null(AdFunctionScript.FeedAdListener.ad);
        Assert.True(ABUInterstitialFullAd.isReady());
        Ad.FunctionDispatch("interstitial_full_show");
        Assert.Equal(0, Count(Shown));
        AdFunctionScript.interstitialFullAdLoadSuccess = false;
        Ad.FunctionDispatch("interstitial_full_load");
        Assert.False(AdFunctionScript.interstitialFullAdLoadSuccess);
        Ad.isLoading = 0;
        Ad.FunctionDispatch("reward_express_v");              // rewarded video stays open to status 2
        Assert.Equal(2, Ad.isLoading);

        // With status 1 but AndroidPhone.Settings.isPut set, none of the four commands loads or
        // shows anything, even with a banner wanted and isLoading at 0.
        GlobalOperate.SetUserData("accountstatus", "1");
        AndroidPhone.Settings.isPut = true;
        Ad.isLoading = 0;
        BannerAdMng.isShowBanner = true;
        ABUBannerAd.CloseBannerAd();
        foreach (string c in new[] { "reward_express_v", "banner_load_show", "native_express", "interstitial_full_load" })
            Ad.FunctionDispatch(c);
        Assert.Equal(0, Ad.isLoading);
        Assert.False(ABUBannerAd.IsShown);
        Assert.Null(AdFunctionScript.FeedAdListener.ad);
        Assert.False(AdFunctionScript.interstitialFullAdLoadSuccess);
    }

    [Fact]
    public void InterstitialPreloadsShowsAndFollowsTheInsertRate()
    {
        Play.Login();                                         // the main screen preloads one, unseen
        Assert.True(AdFunctionScript.interstitialFullAdLoadSuccess);
        Assert.Equal(0, Count(Shown));
        // ShowChaQuanPing(0) shows an interstitial and ShowChaQuanPing(1) does not; each case
        // changes the shown count by one or zero.
        GlobalOperate.ShowChaQuanPing(0);                     // shows it, then preloads the next
        Assert.Equal(1, Count(Shown));
        Assert.True(ABUInterstitialFullAd.isReady());
        Assert.False(Ad.isInterstitalFullAdShow);
        AdFunctionScript.interstitialFullAdLoadSuccess = false;
        GlobalOperate.ShowChaQuanPing(0);                     // none loaded: loads and shows it once
        Assert.Equal(2, Count(Shown));
        GlobalOperate.ShowChaQuanPing(1);
        Assert.Equal(2, Count(Shown));

        // A reward popup rolls 1..99 against videoInsertRate and shows one videoInsertTime s later.
        GlobalOperate.SetUserData("videoInsertRate", "99");
        TanCuanPanel.tanCuanScript.ShowPanelByLingQu1();
        Play.Wait(2);
        Assert.Equal(2, Count(Shown));
        GlobalOperate.SetUserData("videoInsertRate", "0");
        GlobalOperate.SetUserData("videoInsertTime", "2");
        TanCuanPanel.tanCuanScript.ShowPanelByLingQu2();
        Play.Wait(1.8f);
        Assert.Equal(2, Count(Shown));
        Play.Wait(0.4f);
        Assert.Equal(3, Count(Shown));
    }

    [Fact]
    public void AdWaitPanelGivesUpAfterTenSecondsOrPlaysTheVideoOnceLoaded()
    {
        Play.Login();
        // isLoading 1 with a key held and no success makes the withdraw button open the 10-second
        // wait panel rather than start a new load.
        VideoInfo.key = "old";                                // a key is held, the video is still loading
        Ad.isLoading = 1;
        AdFunctionScript.rewardVideoAdLoadSuccess = false;
        Play.Click("HbList/QiPao1/QiPao/HongBaoBtn");
        Play.Click("Panel3/TiXianBtn");
        Assert.Equal("广告加载中，等待10秒", Play.Label("TanCuanPanel/AdWaitPanel/Label"));
        Play.Wait(5);
        Assert.Equal("广告加载中，等待5秒", Play.Label("TanCuanPanel/AdWaitPanel/Label"));
        // Clicking again at 5 s restarts the countdown from 10, so 5 s later the label reads 5
        // again. The panel closes only 10 s after the last click, logging the failure and granting
        // no hongbao.
        Play.Click("Panel3/TiXianBtn");                      // asked again: the countdown starts over
        Play.Wait(5);
        Assert.Equal("广告加载中，等待5秒", Play.Label("TanCuanPanel/AdWaitPanel/Label"));
        Play.Wait(5);
        Assert.False(Play.Active("TanCuanPanel/AdWaitPanel"));
        Assert.Single(Play.Player.logs, "十秒倒计时界面视频加载失败关闭");
        Assert.Equal(0, Play.Player.hongbao);

        // With isLoading 0 the click starts a fresh load. The panel closes within 1.5 s with the
        // success log and grants 1000, shown as +1000.
        Ad.isLoading = 0;                                     // nothing loading: a new key, a new load
        Play.Click("Panel3/TiXianBtn");
        Assert.True(Play.Active("TanCuanPanel/AdWaitPanel"));
        Play.Wait(1.5f);
        Assert.False(Play.Active("TanCuanPanel/AdWaitPanel"));
        Assert.Contains("十秒倒计时界面视频加载成功关闭", Play.Player.logs);
        Assert.Equal(1000, Play.Player.hongbao);
        Assert.Equal("+1000", Play.Label("TanCuanPanel/Panel3/Label"));
    }

    [Fact]
    public void DailyVideoLimitOpensTheBanCountdownInsteadOfAToast()
    {
        Play.Login();
        // A daily limit of 0 makes the claim open the ban countdown (Panel1) with no toast.
        Play.Server.Settings.dailyVideoLimit = 0;
        Play.Click("HbList/QiPao1/QiPao/HongBaoBtn");
        RewardTests.Claim("Panel3/TiXianBtn");
        Assert.True(Play.Active(Warning + "Panel1"));
        Assert.Null(Play.Toast);
        // The stored cool-down is taken as seconds in 1 to 86400. After a 2-second wait the label
        // may read between cd-4 and cd-2, which allows for rounding and frame timing.
        long cd = long.Parse(GlobalOperate.GetUserData("guanggao_jiange_cd_t"));
        Assert.InRange(cd, 1, 86400);
        Play.Wait(2);
        Assert.InRange(int.Parse(Play.Label(Warning + "Panel1/Title2").Replace("账号禁看广告：", "").Replace("秒", "")), cd - 4, cd - 2);
        Assert.Equal(0, Play.Player.hongbao);
    }

    [Fact]
    public void SetMessageErrorShowsTheWarningItNamesElseToastsTheMessage()
    {
        Play.Login();
        TanCuanPanel tc = TanCuanPanel.tanCuanScript;
        // Each case lists the server reply, the warning panel expected (null for none), the single
        // toast expected and the value guanggao_jiange_cd_t should hold afterwards.
        var cases = new (string reply, string panel, string toast, string cd)[]
        {
            ("{\"errcode\":1,\"errmsg\":\"m1\"}", null, "m1", ""),
            ("{\"errcode\":1,\"errmsg\":\"\"}", null, null, ""),
            ("{\"errcode\":1,\"errmsg\":\"m2\",\"time\":9}", null, "m2", "9"),
            ("{\"errcode\":1,\"errmsg\":\"m3\",\"popup\":\"other\"}", null, "m3", ""),
            ("{\"errcode\":1,\"errmsg\":\"m4\",\"popup\":\"skip_video\"}", "Panel2", null, ""),
            ("{\"errcode\":1,\"errmsg\":\"m5\",\"popup\":\"warning_video\"}", "Panel3", null, ""),
            ("{\"errcode\":1,\"errmsg\":\"m6\",\"popup\":\"ban_video\",\"time\":7}", "Panel1", null, "7"),
        };
        foreach (var c in cases)
        {
            // The toasts and the stored cool-down are cleared before each case, so its results
            // stand alone.
            ToastManager.Instance.Toasts.Clear();
            GlobalOperate.SetUserData("guanggao_jiange_cd_t", "");
            tc.SetMessageError(c.reply);
            Play.Wait(0.1f);
            Assert.Equal(c.toast, ToastManager.Instance.Toasts.SingleOrDefault());
            Assert.Equal(c.cd, GlobalOperate.GetUserData("guanggao_jiange_cd_t"));
            Assert.Equal(c.panel != null, Play.Active("ThreeLevelPanel/Panel"));
            foreach (string p in new[] { "Panel1", "Panel2", "Panel3" })
                Assert.Equal(p == c.panel, Play.Active(Warning + p));
            // The open panel is closed before the next case: Panel3 through ConfirmBtn, the others
            // through CloseBtn.
            if (c.panel != null) Play.Click(Warning + (c.panel == "Panel3" ? "ConfirmBtn" : "CloseBtn"));
        }
        Assert.DoesNotContain(log, l => l.Contains("Exception"));   // closed before any countdown ran
    }

    [Fact]
    public void BanCountdownRunsFiveToZeroThenRollsTheInterstitialUnlessClosed()
    {
        Play.Login();
        GlobalOperate.SetUserData("videoInsertRate", "0");
        GlobalOperate.SetUserData("videoInsertTime", "1");
        // Trace: the label reads 5 at 0.2 s, 3 at 2.0 s and 0 at 5.1 s, with nothing shown yet.
        // With rate 0 and videoInsertTime 1, the interstitial appears by 6.1 s.
        string ban = "{\"errcode\":1,\"errmsg\":\"\",\"popup\":\"ban_video\",\"time\":5}";
        TanCuanPanel.tanCuanScript.SetMessageError(ban);
        Play.Wait(0.2f);
        Assert.Equal("账号禁看广告：5秒", Play.Label(Warning + "Panel1/Title2"));
        Play.Wait(1.8f);
        Assert.Equal("账号禁看广告：3秒", Play.Label(Warning + "Panel1/Title2"));
        Play.Wait(3.1f);
        Assert.Equal("账号禁看广告：0秒", Play.Label(Warning + "Panel1/Title2"));
        Assert.Equal(0, Count(Shown));
        Play.Wait(1);
        Assert.Equal(1, Count(Shown));
        Play.Click(Warning + "ConfirmBtn");
        Assert.False(Play.Active("ThreeLevelPanel/Panel"));

        // Closing the panel 1 s into a second countdown freezes the label, and no further
        // interstitial comes in the next 6 s.
        TanCuanPanel.tanCuanScript.SetMessageError(ban);
        Play.Wait(1);
        Play.Click(Warning + "CloseBtn");
        string left = ThreeLevelPanel.instance.p_one_title2.text;
        Play.Wait(6);
        Assert.Equal(left, ThreeLevelPanel.instance.p_one_title2.text);
        Assert.Equal(1, Count(Shown));
    }

    [Fact]
    public void EveryAdCoolDownCountsFromTheLastVideosEnd()
    {
        Play.Login();
        Transform main = GlobalOperate.UIMainPanel.transform;
        // Each panel's CheckCD gets the same three timings below, so all five must apply one rule.
        var checks = new Func<bool>[]
        {
            TanCuanPanel.tanCuanScript.CheckCD,
            main.Find("MeiRiPanel").GetComponent<MeiRiPanel>().CheckCD,
            main.Find("QianDaoPanel").GetComponent<QianDaoPanel>().CheckCD,
            main.Find("XingYunPanel").GetComponent<XingYunPanel>().CheckCD,
            main.Find("TiXianPanel").GetComponent<TiXianPanel>().CheckCD,
        };
        GlobalOperate.SetUserData("guanggao_jiange_cd_t", "30");
        foreach (Func<bool> check in checks)
        {
            long now = long.Parse(GlobalOperate.GetTimeStampLong());
            // Times are in milliseconds. With a 30 s cool-down, an end 10.5 s ago leaves 19.5 s,
            // and the toast says 19: the seconds are rounded down.
            VideoInfo.show_etime_point = now - 10500;         // 19.5 s left
            Assert.False(check());
            Assert.Equal("广告冷却中，请19秒后尝试", Play.Toast);
            // 0.2 s left would round down to 0, yet the toast says 1, so a nonzero remainder never
            // shows below 1.
            VideoInfo.show_etime_point = now - 29800;         // under a second left: still 1 s
            Assert.False(check());
            Assert.Equal("广告冷却中，请1秒后尝试", Play.Toast);
            // 0.5 s past the cool-down the check passes and adds no toast.
            VideoInfo.show_etime_point = now - 30500;
            int toasts = ToastManager.Instance.Toasts.Count;
            Assert.True(check());
            Assert.Equal(toasts, ToastManager.Instance.Toasts.Count);
        }
        // With no cool-down stored, a video that ended 1 s ago already passes.
        GlobalOperate.SetUserData("guanggao_jiange_cd_t", "");   // none asked for: only the video's end
        VideoInfo.show_etime_point = long.Parse(GlobalOperate.GetTimeStampLong()) - 1000;
        Assert.True(checks[0]());
    }

    [Fact]
    public void TopOnManagerHearsItsSixEventsUntilDisabled()
    {
        Play.Start();
        // The static adManager must be the component on the root UI Root object. In the stub,
        // GetComponent adds a missing component, so a mismatch fails here instead of returning
        // null.
        Assert.Same(TopOnADManager.adManager, Play.Find("/UI Root").GetComponent<TopOnADManager>());
        string[] events = { "ADInitSDK", "ADBanner", "ADInsteritial", "ADNativeBanner", "ADVideo", "ADNative" };
        log.Clear();
        foreach (string e in events) EventMsgMgr.SendEvent(e);
        // Each of the six events logs two lines, in the order the events were sent.
        Assert.Equal(new[] { "SDKInit1", "SDKInit2", "ADBannerCallBack1", "ADBannerCallBack2", "ADInsteritialCallBack1",
            "ADInsteritialCallBack12", "开始ADNativeBannerCallBack1", "开始ADNativeBannerCallBack2", "ADVideoCallBack1",
            "ADVideoCallBack2", "ADNativeCallBack1", "ADNativeCallBack2" }, log);
        // Disabling the manager must stop all six events from logging anything.
        TopOnADManager.adManager.enabled = false;
        log.Clear();
        foreach (string e in events) EventMsgMgr.SendEvent(e);
        Assert.Empty(log);
    }
}
