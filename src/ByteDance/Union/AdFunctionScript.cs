/*
 * Runs every ad format of the mediation SDK for the game. A command string passed to
 * FunctionDispatch picks a load or show method. Each load method builds an ABUAdUnit and gives the
 * SDK a new listener object. Listener callbacks set static load flags, and the matching show
 * method checks those flags before it shows anything. The rewarded path also fills VideoInfo with
 * ecpm, network id, timing, click, skip and verify data, uploads log lines and the pre-load ecpm
 * to the server, and resets isLoading on close. Native feed ads wait in FeedAdListener's static
 * fields until ShowNativeAds can display them, and privacy, theme and segment commands pass
 * settings straight to ABUAdSDK.
 */
using System.Collections.Generic;
using UnityEngine;
using ET;


namespace ByteDance.Union
{
    /// <summary>
    /// Singleton that holds the ad state. Every public ad action can also be reached by a command
    /// string through FunctionDispatch. Nested listener classes get the creating instance as
    /// example, but most of them read and write state through
    /// Singeton&lt;AdFunctionScript&gt;.Instance or through static fields, so every listener works
    /// on the same state.
    /// </summary>
    public class AdFunctionScript : Singeton<AdFunctionScript>, IFunctionDispatcher
    {
        #region 成员
        #region 广告管理

        /// <summary>
        /// Java-side ad manager, fetched from ABUAdSDK.GetAdManager the first time one of the three
        /// option helpers needs it and cached after that. Later video-option and Admob-option
        /// requests reuse it without another lookup.
        /// </summary>
        private AndroidJavaObject mAdManager;
        private AndroidJavaObject activity;//UnityActivity

        #region 全屏管理

        ABUFullScreenVideoAd fullScreenVideoAd = null;

        #endregion

        #region 激励视频管理

        ABURewardVideoAd rewardAd = null;

        #endregion

        #region 加载状态

        /// <summary>
        /// Set to true by RewardVideoAdListener when a rewarded ad loads or caches. ShowRewardAd
        /// sets it back to false as soon as it hands the ad to the SDK, so one load allows at most
        /// one successful ShowRewardAd call.
        /// </summary>
        public static bool rewardVideoAdLoadSuccess = false;
        /// <summary>
        /// Set to true only in OnFullScreenVideoAdCached, and cleared when the full-screen ad shows
        /// or closes. ShowFullscreenAd refuses to show while it is false.
        /// </summary>
        static bool fullVideoAdLoadSuccess = false;
        /// <summary>
        /// Set by OnInterstitialAdLoad and cleared on show and on dismiss. ShowInterstitalAd needs
        /// it true and also needs ABUInterstitialAd.isReady().
        /// </summary>
        static bool interstitialAdLoadSuccess = false;
        /// <summary>
        /// Set by both the load and the cached callback of InterstitialFullAdCallback. It is
        /// cleared on show, on dismiss and on a waterfall fill failure, so a failed fill also
        /// blocks ShowInterstitalFullAd until the next successful load.
        /// </summary>
        public static bool interstitialFullAdLoadSuccess = false;
        /// <summary>
        /// Set in OnSplashAdLoad. Cleared when the splash shows, is skipped or closes, so every
        /// splash needs a fresh load before ShowSplashAd will show it again.
        /// </summary>
        static bool splashAdLoadSuccess = false;

        #endregion

        #region 原生管理

        /// <summary>
        /// Records which kind of native request was issued last: true after LoadExpressNativeAd,
        /// false after LoadNormalNativeAd. NativeAdListener reads it when a result arrives, so the
        /// result is filed by the most recent request and not by the request that produced it.
        /// </summary>
        bool nativeAdExpressed = false;
        /// <summary>
        /// Native ad objects filed by NativeAdListener. Both are set back to null as soon as any
        /// native ad shows or is dismissed.
        /// </summary>
        ABUNativeAd nativeAd = null;
        /// <summary>
        /// Java object of the first entry in the feed list, stored by FeedAdListener.OnFeedAdLoad
        /// whenever the list is not empty.
        /// </summary>
        AndroidJavaObject mNativeAd = null;
        ABUNativeAd expressNativeAd = null;

        #endregion

        #region 隐私权限管理

        /// <summary>
        /// Null until the first set_privacy_config command. Every later command replaces it with a
        /// copy that has each flag inverted.
        /// </summary>
        ABUPrivacyConfig privacyConfig = null;

        #endregion

        #region Banner管理

        ABUBannerAd bannerAd = null;

        #endregion

        #endregion

        /// <summary>
        /// request_count goes up by one for each reward_express_v command. The rewarded OnAdShow
        /// copies it into request_server_count and resets it to zero. Example: three
        /// reward_express_v commands followed by one show leave request_server_count at 3 and
        /// request_count at 0.
        /// </summary>
        public static int request_count = 0, request_server_count = 0;

        #endregion

        /// <summary>
        /// Rewarded-ad state: set to 2 by the load and cached callbacks, and to 0 on load error and
        /// on close. ShowRewardAd shows only when it equals 2.
        /// </summary>
        public int isLoading = 0;
        /// <summary>
        /// When true, a successful full interstitial load or cache sends interstitial_full_show
        /// through FunctionDispatch right away, so the ad appears without a separate show command.
        /// </summary>
        public bool isInterstitalFullAdShow;
        /// <summary>
        /// Pending native show request. ShowNativeAds sets it when no valid ad is cached, so the
        /// next OnFeedAdLoad shows the new ad at once if canShowXX allows it. OnAdDismiss clears
        /// it.
        /// </summary>
        public static bool isShowNativeAds;

        #region 功能分发
        /// <summary>
        /// 控制功能分发
        /// </summary>
        public void FunctionDispatch(string command)
        {
            // When AndroidUnity.au.GetIsPut() is true, every command is ignored, including the
            // settings and test-tool commands.
            if (AndroidUnity.au.GetIsPut()) return;
            // An empty accountstatus becomes -1. Any other non-numeric text makes int.Parse throw
            // a FormatException before any command runs. Example: "2" parses to 2, which blocks
            // native_express, interstitial_full_load and interstitial_full_show, while "" gives -1
            // and blocks nothing.
            int accountstatus = int.Parse(GlobalOperate.GetUserData("accountstatus") == "" ? "-1" : GlobalOperate.GetUserData("accountstatus"));

            // Command strings must match exactly. An unknown string falls through the switch and
            // does nothing.
            switch (command)
            {
                case "native_render":
                    LoadNormalNativeAd();
                    break;
                case "native_express":
                    // Accounts with status 2 get no express native ads. The same check stops the
                    // reload that OnAdDismiss sends through this dispatcher.
                    if (accountstatus == 2)
                        return;
                    LoadExpressNativeAd();
                    break;
                case "reward_express_v":
                    // Only this rewarded command is counted. The horizontal and normal rewarded
                    // loads do not change request_count.
                    request_count++;
                    Debug.Log("come on ");
                    LoadExpressRewardAdV();
                    break;
                case "reward_express_h":
                    LoadExpressRewardAdH();
                    break;
                case "reward_normal_v":
                    LoadNormalRewardAdV();
                    break;
                case "reward_show":
                    ShowRewardAd();
                    break;
                case "fullscreen_express_v":
                    LoadExpressFullscreenV();
                    break;
                case "fullscreen_express_h":
                    LoadExpressFullscreenH();
                    break;
                case "fullscreen_normal_v":
                    LoadNormalFullscreenV();
                    break;
                case "fullscreen_show":
                    ShowFullscreenAd();
                    break;
                case "interstitial_load":
                    // Always asks for GDT template 2.0 when it is available.
                    LoadInterstitalAd(true);
                    break;
                case "interstitial_show":
                    ShowInterstitalAd();
                    break;
                case "interstitial_full_load":
                    // Status 2 blocks both loading and showing of the full interstitial, so even a
                    // load started earlier can never be shown for that account.
                    if (accountstatus == 2)
                        return;
                    LoadInterstitalFullAd(true);
                    break;
                case "interstitial_full_show":
                    if (accountstatus == 2)
                        return;
                    ShowInterstitalFullAd();
                    break;
                case "splash_normal_load":
                    LoadNormalSplashAd();
                    break;
                case "splash_express_load":
                    LoadExpressSplashAd();
                    break;
                case "splash_show":
                    ShowSplashAd();
                    break;
                case "banner_load_show":
                    LoadBannerAd();
                    break;
                case "visiable_test_tool":
                    LauchVisiableTestTool();
                    break;
                case "set_userSegment":
                    setUserSegment();
                    break;
                case "set_theme_normal":
                    // The two theme commands differ only in the ABUAdSDKThemeStatus value they
                    // pass to setThemeMode.
                    setThemeMode(ABUAdSDKThemeStatus.ABUAdSDKThemeStatusNormal);
                    break;
                case "set_theme_night":
                    setThemeMode(ABUAdSDKThemeStatus.ABUAdSDKThemeStatusNight);
                    break;
                case "set_privacy_config":
                    setPrivacyConfig();
                    break;
                case "get_system_location_privilege":
                    getSystemLocationPrivilege();
                    break;
            }
        }
        #endregion

        #region 激励视频
        /// <summary>
        /// 加载模板表现形式的激励视频广告（横版）
        /// </summary>
        public void LoadExpressRewardAdH()
        {
            Debug.Log("<Unity Log>...Load ExpressReward Horizontal");
            string uuid = "";
            // The same rewarded code id as the vertical and normal variants.
            uuid = AdInfo.JL;
            LoadRewardAd(uuid, true);
        }

        /// <summary>
        /// 加载模板表现形式的激励视频广告（竖版）
        /// </summary>
        public void LoadExpressRewardAdV()
        {
            Debug.Log("<Unity Log>...Load ExpressReward Vertical");
            string uuid = "";
            // Same unit as LoadNormalRewardAdV. The only difference is that express rendering is
            // requested here.
            uuid = AdInfo.JL;
            LoadRewardAd(uuid, true);
        }

        /// <summary>
        /// 加载原生表现形式的激励视频广告
        /// </summary>
        public void LoadNormalRewardAdV()
        {
            Debug.Log("<Unity Log>...Load NormalReward Vertical");
            string uuid = "";
            uuid = AdInfo.JL;
            LoadRewardAd(uuid, false);
        }

        /// <summary>
        /// 加载激励视频
        /// </summary>
        /// <param name="unitID">广告位ID，推荐使用编辑器代码提示</param>
        /// <param name="getExpress">配置为true，加载成功获取的广告transform为predraw，可省略render接口走原生form进行展示</param>
        public void LoadRewardAd(string unitID, bool getExpress)
        {
            // Every per-network custom-data key, plus "extrainfo", carries the same VideoInfo.key
            // value. Dictionary.Add throws ArgumentException on a repeated key, so two AdInfo key
            // constants with equal values would make this method throw before the load starts.
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add(AdInfo.CUSTOM_DATA_KEY_ADMOB, VideoInfo.key);
            map.Add(AdInfo.CUSTOM_DATA_KEY_GDT, VideoInfo.key);
            map.Add(AdInfo.CUSTOM_DATA_KEY_KS, VideoInfo.key);
            map.Add(AdInfo.CUSTOM_DATA_KEY_BAIDU, VideoInfo.key);
            map.Add(AdInfo.CUSTOM_DATA_KEY_SIGMOB, VideoInfo.key);
            map.Add(AdInfo.CUSTOM_DATA_KEY_KLEVIN, VideoInfo.key);
            map.Add(AdInfo.CUSTOM_DATA_KEY_MINTEGRAL, VideoInfo.key);
            map.Add("extrainfo", VideoInfo.key);
            // Builds the rewarded unit: requested image size 1080x1920, reward name 金币 with amount
            // 3, and the user id taken from user data. Concatenating with "" turns a null id into
            // an empty string. VideoInfo.key is sent both as media extra and as custom data. The
            // video option is requested muted. A new RewardVideoAdListener is created for each
            // load.
            ABURewardVideoAd.LoadRewardVideoAd(new ABUAdUnit.Builder(1)
                   .SetCodeId(unitID)
                .SetImageAcceptedSize(1080, 1920)
                   .SetRewardName("金币") // 奖励的名称
                .SetRewardAmount(3)  // 奖励的数量
                .SetUserID(GlobalOperate.GetUserData("id") + "")// 用户id,必传参数
                .SetMediaExtra(VideoInfo.key) // 附加参数，可选
                   .SetExpressIfCan(getExpress)// 模板广告需要设置期望个性化模板广告的大小,单位dp
                   .SetTTVideoOption(getRewardVideoTTVideoOption(true))
                   .setCustomData(map)
                   .Build(),
                   new RewardVideoAdListener(this));
        }

        #region 激励视频广告回调接口定义
        /// <summary>
        /// 激励视频广告回调监听
        /// </summary>
        private sealed class RewardVideoAdListener : ABURewardVideoAdCallback
        {
            private AdFunctionScript example;

            public RewardVideoAdListener(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告加载失败回调
            /// </summary>
            /// <param name="code">错误码</param>
            /// <param name="message">错误信息</param>
            public void OnError(int code, string message)
            {
                string _message = "OnRewardVideoAdLoadError-- code : " + code 
                    + "--message : " + message;
                Debug.LogError("<Unity Log>..." + _message);
                // A failed load resets the state to 0, so ShowRewardAd keeps refusing until a
                // later load reports success.
                Singeton<AdFunctionScript>.Instance.isLoading = 0;
            }
            /// <summary>
            /// 广告加载成功回调
            /// </summary>
            /// <param name="ad">广告对象</param>
            public void OnRewardVideoAdLoad(object ad)
            {
                Debug.Log(ad);
                Debug.Log("<Unity Log>...OnRewardVideoAdLoad");
                // Loading alone is enough to open the show gate. The ecpm known at load time is
                // read from the Java AdManager into VideoInfo.mCpm, and OnAdClose later posts it
                // to addPreEcpm.
                rewardVideoAdLoadSuccess = true;
                Singeton<AdFunctionScript>.Instance.isLoading = 2;
                using AndroidJavaClass ajc = new AndroidJavaClass("com.bytedance.ad.sdk.mediation.AdManager");
                VideoInfo.mCpm = ajc.CallStatic<string>("GetEcpmByLoad");
            }
            /// <summary>
            /// 广告加载成功回调&视频缓存成功回调
            /// </summary>
            public void OnRewardVideoAdCached()
            {
                Debug.Log("<Unity Log>...OnRewardVideoCached");
                // Does the same work as OnRewardVideoAdLoad. If both callbacks fire, the flags are
                // set twice and mCpm is read again with the newer value.
                rewardVideoAdLoadSuccess = true;
                Singeton<AdFunctionScript>.Instance.isLoading = 2;
                using AndroidJavaClass ajc = new AndroidJavaClass("com.bytedance.ad.sdk.mediation.AdManager");
                VideoInfo.mCpm = ajc.CallStatic<string>("GetEcpmByLoad");
            }
        }
        #endregion

        #region 激励视频交互回调接口定义
        /// <summary>
        /// 激励视频广告交互回调
        /// </summary>
        private sealed class RewardAdInteractionListener : ABURewardAdInteractionCallback
        {
            private AdFunctionScript example;

            public RewardAdInteractionListener(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 激励视频广告展示回调
            /// </summary>
            public void OnAdShow()
            {
            
                // Uploads a log line tagged with the current video point before anything else runs
                // on show.
                AndroidUnity.au.RequestServer("uploadLog", "", "log=" + "播放激励视频位置" + VideoInfo.GetVideoPointByString(), true);
                // Hands the number of load requests since the last show to request_server_count,
                // then starts counting again from zero.
                AdFunctionScript.request_server_count = AdFunctionScript.request_count;
                AdFunctionScript.request_count = 0;
                // Closes the banner and hides the game's ad view, so neither stays on screen while
                // the rewarded video plays.
                BannerAdMng.CloseBanner();
                GlobalOperate.ShowHideADView(false, true);
                UnityEngine.Debug.Log(" BannerAdMng.CloseBanner()   002");
                Debug.Log("<Unity Log>...expressRewardAd show");

                #region ECPM验证

                // Stores the ecpm and network rit id read at show time in VideoInfo. OnAdClose
                // overwrites both with the values read at close, and also fills the platform name
                // and bidding type.
                string preEcpm = ABURewardVideoAd.GetPreEcpm();
                string ritID = ABURewardVideoAd.GetAdNetworkRitId();
                string adnName = ABURewardVideoAd.GetAdRitInfoAdnName();
                Debug.Log("<Unity LogAddShow>..., ecpm:" + preEcpm
                    + ",  ritID:" + ritID + ",  adnName:" + adnName);
                VideoInfo.ecpm = preEcpm;
                VideoInfo.aid = ritID;

                #endregion
                // timer_start and show_stime get the same timestamp. OnAdClose sets their end
                // counterparts the same way.
                VideoInfo.timer_start = GlobalOperate.GetTimeStampLong();
                VideoInfo.show_stime = VideoInfo.timer_start;

                #region 是否是过检版本 
                // Calls the Java AdManager static ReceiverApk on every rewarded show. OnAdClose
                // always calls unReceiverApk, so the two calls stay paired for each show that
                // reaches close.
                using AndroidJavaClass jc = new AndroidJavaClass("com.bytedance.ad.sdk.mediation.AdManager");
                jc.CallStatic("ReceiverApk");
                #endregion
            }

            /// <summary>
            /// 渲染失败回调
            /// </summary>
            /// <param name="message"></param>
            /// <param name="code"></param>
            public void OnViewRenderFail(int code, string message)
            {
                string _message = "code : " + code + "--message = " + message;
                Log.D("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 激励视频奖励验证失败事件
            /// </summary>
            public void OnRewardVerifyFail()
            {
                Debug.Log("<Unity Log>...OnRewardVerifyFail");
            }

            /// <summary>
            /// 激励视频广告点击回调
            /// </summary>
            public void OnAdVideoBarClick()
            {
                // Counts bar clicks during the ad. Nothing in this class resets the count.
                VideoInfo.isOnClick++;
                Debug.Log("<Unity Log>...expressRewardAd bar click");
            }

            /// <summary>
            /// 激励视频广告关闭回调
            /// </summary>
            public void OnAdClose()
            {
                Debug.Log("<Unity Log>...expressRewardAd close");
               
                AndroidUnity.au.RequestServer("uploadLog", "", "log=" + "结束激励视频位置" + VideoInfo.GetVideoPointByString(), true);

                #region ECPM验证
                // Re-reads the ecpm values after the ad closes. The bidding value from
                // GetBildingByShowEcpm is kept as a string in reqBiddingType. Example: 1 becomes
                // "1".
                string preEcpm = ABURewardVideoAd.GetPreEcpm();
                string ritID = ABURewardVideoAd.GetAdNetworkRitId();
                string adnName = ABURewardVideoAd.GetAdRitInfoAdnName();
                int biddingType = ABURewardVideoAd.GetBildingByShowEcpm();
                Debug.Log("<Unity Log关闭后的ECPM>..., ecpm:" + preEcpm
                    + ",  ritID:" + ritID + ",  adnName:" + adnName);
                VideoInfo.ecpm = preEcpm;
                VideoInfo.reqBiddingType = biddingType+"";
                VideoInfo.platformName = adnName;
                VideoInfo.aid = ritID;
                #endregion

                // Records the end timestamps, then calls VideoInfo.SetTimerEnd after both are set.
                VideoInfo.timer_end = GlobalOperate.GetTimeStampLong();
                VideoInfo.show_etime = VideoInfo.timer_end;
                VideoInfo.SetTimerEnd();
                // The request id and platform number come from the SDK's show-time data. The
                // platform number is stored as a string, for example 3 becomes "3".
                VideoInfo.requestId = ABURewardVideoAd.GetRequestByShowEcpm();
                VideoInfo.qid = ABURewardVideoAd.GetAdPlaformByShowEcpm() + "";
                // Back to 0, so another rewarded load must succeed before ShowRewardAd will show
                // again.
                Singeton<AdFunctionScript>.Instance.isLoading = 0;

                #region 预加载ecpm值到后台
                Dictionary<string, string> map = new Dictionary<string, string>();
                map.Add("ecpm", VideoInfo.mCpm);
                map.Add("ad_channel", VideoInfo.guanggao_type);
                // Builds the POST body by hand from the load-time ecpm and the ad channel.
                // Example: mCpm "12.5" and guanggao_type "a" give "ecpm=12.5&ad_channel=a". The
                // values are inserted as they are.
                string postData = "ecpm=" + VideoInfo.mCpm + "&ad_channel=" + VideoInfo.guanggao_type;
                AndroidUnity.au.RequestServer("addPreEcpm", MessageDefine.AddPreEcpm, postData, true);
                #endregion

                #region 检验过检版本，恢复（感知失败）
                using AndroidJavaClass jc = new AndroidJavaClass("com.bytedance.ad.sdk.mediation.AdManager");
                jc.CallStatic("unReceiverApk");//还原广告加载正常（未安装包之前）
                #endregion
            }

            /// <summary>
            /// 激励视频广告完成回调
            /// </summary>
            public void OnVideoComplete()
            {
                Debug.Log("<Unity Log>...expressRewardAd complete");
            }

            /// <summary>
            /// 激励视频广告异常回调
            /// </summary>
            /// <param name="errCode">错误码</param>
            /// <param name="errMsg">错误信息</param>
            public void OnVideoError(int errCode, string errMsg)
            {
                Debug.LogError(" < Unity Log > ...play error code:" + errCode + ",errMsg:" + errMsg);
            }

            /// <summary>
            /// 激励视频奖励验证回调
            ///  perAd 有广告返回任何类型的奖励（ecpm>0）为true
            /// </summary>
            /// <param name="rewardVerify">是否有效</param>
            public void OnRewardVerify(bool rewardVerify)
            {
                // Stores the verify result as 1 for a valid reward and 0 otherwise.
                if(!rewardVerify)
                {
                    VideoInfo.rewardVerify = 0;
                }
                else
                {
                    VideoInfo.rewardVerify = 1;
                }
                string _message = "verify:" + rewardVerify;
                Debug.Log("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 激励视频广告点击跳过按钮回调
            /// </summary>
            public void OnSkippedVideo()
            {
                string _message = "expressrewardAd OnSkippedVideo for Android";
                Debug.Log("<Unity Log>..." + _message);
                // Marks the current view as skipped. The flag is not cleared in this class, so it
                // stays 1 until other code resets it.
                VideoInfo.is_jump = 1;
            }
            /// <summary>
            /// 加载融合广告失败事件返回约束条件未满足的原因： 
            /// ERR_AD_AGE        限制模式开启后的流控
            /// ERR_USER_AGE      广告位年龄限制流控
            /// ERR_NEW_USER      新用户保护流控
            /// ERR_AD_INTERVAL   冷启动流控
            /// ERR_FIX_INTERVAL  每天曝光上限流控
            /// ERR_AD_CAPPING    曝光上限流控
            /// ERR_AGGRE_CAPPING 激励视频、全屏视频的聚合曝光上限流控
            /// ERR_DRAFT         广告配置不符合展现形式
            /// ERR_NO_READ/ERR_NO_CONFIG/ERR_NO_INIT  广告依赖问题
            /// </summary>
            /// <param name="fillFailMessageInfo"></param>
            public void OnWaterfallRitFillFail(string fillFailMessageInfo)
            {
                Debug.Log("<Unity Log>...fillFailMessageInfo:" + fillFailMessageInfo);//转换为json对象
            }
            public void OnAdShowFailed(int errcode, string errorMsg) {
                Debug.Log("<Unity Log>...OnAdShowFailed Errcode:" + errcode + ", errMsg:" + errorMsg);
            }
        }
        #endregion

        /// <summary>
        /// 播放视频
        /// 调用前先加载活动广告并且成功,以potKey 为KEY
        /// 活动广告播放前，先buildAndShowExperienceAD，如果返回false，再播放活动广告
        /// </summary>
        public void ShowRewardAd()
        {
            // All three checks must pass: the load flag, the SDK's own isReady, and isLoading
            // equal to 2. Example: a load error after an earlier success sets isLoading to 0, so
            // the toast is shown even when the flag is still true.
            if (!rewardVideoAdLoadSuccess || !ABURewardVideoAd.isReady()
                || Singeton<AdFunctionScript>.Instance.isLoading != 2)
            {
                string _message = "请先加载广告或等广告加载完成";
                Debug.Log("<Unity Log>..." + _message);
                ToastManager.Instance.ShowToast(_message);
            }
            else
            {
                Dictionary<string, object> extraInfoDictionary = new Dictionary<string, object>();  // 拉起激励视频前的场景说明
                //提供运营过程中的比较重要的几种场景
                extraInfoDictionary.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneType, ABURitSceneType.ABURitSceneType_game_finish_rewards);
                Dictionary<string, object> customExtraInfoDictionary = new Dictionary<string, object>();
                customExtraInfoDictionary.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneType, ABURitSceneType.BURitSceneType_custom);
                customExtraInfoDictionary.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneDescription, "custom info");
                
                // A new interaction listener is created for each show, and that listener collects
                // the VideoInfo data.
                ABURewardVideoAd.ShowRewardVideoAd(new RewardAdInteractionListener(this));
                // Cleared right after the show call and before OnAdShow fires, so a second tap
                // cannot start the same ad twice.
                rewardVideoAdLoadSuccess = false;
            }
        }
        #endregion

        #region flow原生

        // 加载原生表现形式的原生广告
        public void LoadNormalNativeAd()
        {
            // Normal native unit: code id AdInfo.XX, Admob native options from the Java manager,
            // no express rendering, video not muted, requested image size 900x1200, one ad. The
            // results go to FeedAdListener.
            ABUNativeAd.LoadNativeAd(new ABUAdUnit.Builder(1)
                .SetCodeId(AdInfo.XX)
                .SetAdmobNativeAdOptions(getAdmobNativeAdOptions())
                .SetExpressIfCan(false)                 //需要设置期望个性化模板广告的大小,单位dp
                .SetTTVideoOption(getFullVideoOrFeedTTVideoOption(false, false))     //个性化模板广告需要设置此参数,需要和SetExpressIfCan+true配合使用
                .SetImageAcceptedSize(900, 1200)
                .SetAdCount(1)
                .Build(), 
                new FeedAdListener(this));
            // Set only after the load call has been issued, so it marks this request as
            // non-express for callbacks that arrive later.
            nativeAdExpressed = false;
        }

        public void CloseNativeAd()
        {
            // Closes the currently shown native ad. Load errors, dismissals, and renders or shows
            // that canShowXX does not allow all call it.
            ABUNativeAd.CloseNativeAd();
        }


        /// <summary>
        ///  加载模板表现形式的原生广告
        /// </summary>
        public void LoadExpressNativeAd()
        {
            // The express view size comes from two static calls on the Java FeedAdManager, each
            // through a new AndroidJavaClass, and is passed as the accepted express view size.
            int FrameW = new AndroidJavaClass("com.bytedance.ad.sdk.mediation.FeedAdManager").CallStatic<int>("SetAdFrameW");
            int FrameH = new AndroidJavaClass("com.bytedance.ad.sdk.mediation.FeedAdManager").CallStatic<int>("SetAdFrameH");
            // Express native unit: same code id as the normal variant, but express rendering is on
            // and the video is muted.
            ABUNativeAd.LoadNativeAd(new ABUAdUnit.Builder(1)
                .SetCodeId(AdInfo.XX)
                .SetAdmobNativeAdOptions(getAdmobNativeAdOptions())
                .SetExpressIfCan(true)                 //需要设置期望个性化模板广告的大小,单位dp
                .SetTTVideoOption(getFullVideoOrFeedTTVideoOption(false, true))     //个性化模板广告需要设置此参数,需要和SetExpressIfCan+true配合使用
                .SetExpressViewAcceptedSize(FrameW, FrameH)
                .SetAdCount(1)
                .Build(),
                new FeedAdListener(this));
            nativeAdExpressed = true;
        }

        #region FLOW广告回调接口定义

        /// <summary>
        /// FLOW原生广告回调监听
        /// </summary>
        private sealed class NativeAdListener : ABUNativeAdCallback
        {
            private AdFunctionScript example;

            public NativeAdListener(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 原生广告加载失败回调
            /// </summary>
            /// <param name="message">错误信息</param>
            /// <param name="code">错误码</param>
            public void OnError(int code, string message)
            {
                string _message = "NativeAd OnError-- code : " + code + "--message : " + message;
                Debug.LogError("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 原生广告加载成功回调
            /// </summary>
            /// <param name="nativeAd">原生广告对象</param>
            public void OnNativeAdLoad(ABUNativeAd nativeAd)
            {
                string _message = "OnNativeAdLoad isExpress:" + nativeAd.GetIsExpress();
                Debug.LogError("<Unity Log>..." + _message);
                // Files the ad by the flag's value when the callback runs. After overlapping
                // normal and express loads, the ad goes to the field of whichever load was issued
                // last.
                if (example.nativeAdExpressed)
                {
                    example.expressNativeAd = nativeAd;
                }
                else
                {
                    example.nativeAd = nativeAd;
                }
                // Attaches the interaction callbacks, which clear both stored references when the
                // ad shows or is dismissed.
                nativeAd.SetAdInteractionListener(new NativeAdInteractionCallback(example));
            }

            /// <summary>
            /// 广告加载失败回调，获取请求失败的原因
            /// </summary>
            /// <param name="fillFailMessageInfo">请求失败的原因信息</param>
            public void OnWaterfallRitFillFail(string fillFailMessageInfo)
            {
                Debug.Log("<Unity Log>...fillFailMessageInfo:" + fillFailMessageInfo);//转换为json对象            
            }
        }

        /// <summary>
        /// Receives feed results. The ad, its valid flag and the owning instance are static, so
        /// every FeedAdListener shares one cached ad, and each new listener replaces ex with its
        /// creator.
        /// </summary>
        public sealed class FeedAdListener : ABUFeedAdListener
        {
            static AdFunctionScript ex;
            /// <summary>
            /// Always false in this class, so the test-only branches below never run.
            /// </summary>
            private bool isTest = false;
            public static bool adValid = false;
            public static ABUNativeAd ad = null;

            public FeedAdListener(AdFunctionScript example)
            {
                ex = example;
            }

            /// <summary>
            /// 广告加载失败回调
            /// </summary>
            /// <param name="code">错误码</param>
            /// <param name="message">错误信息</param>
            public void OnError(int code, string message)
            {
                string _message = "NativeAd OnError-- code : " + code + "--message : " + message;
                Debug.LogError("<Unity Log>..." + _message);
                // A load error also closes any native ad currently shown.
                Singeton<AdFunctionScript>.Instance.CloseNativeAd();
            }

            /// <summary>
            /// 广告加载成功返回时回调
            /// </summary>
            /// <param name="list">返回的广告信息，具体广告视图种类需要和代码位定义的广告模板保持一致，否则会无法返回加载结果，自行判断返回的模板是否支持强制类型转化。</param>
            public void OnFeedAdLoad(AndroidJavaObject list, List<ABUNativeAd> nativeAds)
            {
                string _message = "NativeAd onSuccess : ";
                Debug.LogError("<Unity Log>..." + _message);
                // The count comes from the Java list's size(). The C# list nativeAds is assumed to
                // hold at least as many entries, because index 0 is read whenever size is above
                // zero.
                int size = list.Call<int>("size");
                Debug.Log("OnFeedAdLoad size " + size);
                // The cached ad is dropped before the account check, so a status-2 account never
                // keeps an earlier ad either.
                ad = null;
                if (!isTest && int.Parse(GlobalOperate.GetUserData("accountstatus") == "" ? "-1" : GlobalOperate.GetUserData("accountstatus")) == 2) return;
                if (size > 0)
                {
                    // Keeps the first result in both forms: the Java object on the owning instance
                    // and the ABUNativeAd in the static cache, marked valid for one show.
                    ex.mNativeAd = list.Call<AndroidJavaObject>("get", 0);
                    FeedAdListener.ad = nativeAds[0];
                    FeedAdListener.adValid = true;
                    // Shows at once only when an earlier ShowNativeAds call left a pending request
                    // and canShowXX still allows it. Otherwise the ad waits in the cache.
                    if ((isShowNativeAds && GlobalOperate.canShowXX()) || isTest)
                    {
                        ShowNativeAds();
                    }
                }
            }

            /// <summary>
            /// Returns true only when it actually shows a cached ad. Otherwise it returns false
            /// and, except for status-2 accounts, marks a pending request.
            /// </summary>
            public static bool ShowNativeAds()
            {
                // Status-2 accounts return before the pending flag is set, so a later load will
                // not show an ad for them either.
                if (int.Parse(GlobalOperate.GetUserData("accountstatus") == "" ? "-1" : GlobalOperate.GetUserData("accountstatus")) == 2) return false;
                if (ad != null && FeedAdListener.adValid && GlobalOperate.canShowXX())
                {
                    // Marks the cached ad as used before showing it, so a second call shows
                    // nothing and sets the pending request instead.
                    FeedAdListener.adValid = false;
                    ABUNativeAd mad = ad;
                    mad.SetAdInteractionListener(new NativeAdInteractionCallback(ex));
                    mad.ShowNativeAd(0, 0, 0);
                    return true;
                }
                // Example: a call before any load returns false and sets the flag. When a load of
                // one ad then arrives and canShowXX is true, OnFeedAdLoad calls back here and the
                // ad is shown.
                isShowNativeAds = true;
                return false;
            }

            /// <summary>
            /// 广告加载失败回调，获取请求失败的原因
            /// </summary>
            /// <param name="fillFailMessageInfo">请求失败的原因信息</param>
            /// 
            public void OnWaterfallRitFillFail(string fillFailMessageInfo)
            {
                Debug.Log("<Unity Log>...fillFailMessageInfo:" + fillFailMessageInfo);//转换为json对象
            }
        }
        #endregion

        #region FLOW广告交互回调接口定义
        /// <summary>
        /// FLOW原生广告交互回调使用类
        /// </summary>
        private sealed class NativeAdInteractionCallback : ABUNativeAdInteractionCallback
        {
            private AdFunctionScript example;

            public NativeAdInteractionCallback(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告被点击
            /// </summary>
            /// <param name="index">原生索引</param>
            public void OnAdClicked(int index)
            {
                string _message = "OnAdClicked";
                Debug.LogError("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 广告展示回调
            /// </summary>
            /// <param name="index">原生索引</param>
            public void OnAdShow(int index)
            {
                string _message = "OnAdShow";
                Debug.LogError("<Unity Log>..." + _message);
                // Drops both stored native references as soon as the ad appears. If canShowXX no
                // longer allows native ads, the ad is closed right away.
                example.nativeAd = null;
                example.expressNativeAd = null;
                if (!GlobalOperate.canShowXX())
                    Singeton<AdFunctionScript>.Instance.CloseNativeAd();
            }

            /// <summary>
            /// 广告关闭回调
            /// </summary>
            /// <param name="index">原生索引</param>
            public void OnAdDismiss(int index)
            {
                string _message = "OnAdDismiss";
                Debug.LogError("<Unity Log>..." + _message);
                example.nativeAd = null;
                example.expressNativeAd = null;
                // On dismiss, closes the ad, hides the AdPanel child of the main panel, and clears
                // the pending request. It then starts the next express load through
                // FunctionDispatch, which still applies the GetIsPut and account-status checks.
                Singeton<AdFunctionScript>.Instance.CloseNativeAd();
                GlobalOperate.UIMainPanel.GetComponent<UIMainPanel>().transform.Find("AdPanel").gameObject.SetActive(false);
                AdFunctionScript.isShowNativeAds = false;
                Singeton<AdFunctionScript>.Instance.FunctionDispatch("native_express");
            }

            /// <summary>
            /// 广告渲染失败回调，该回调对应代码位申请方式中的模板广告类型中的模板渲染失败，其他情况不会返回
            /// </summary>
            /// <param name="msg">错误信息</param>
            /// <param name="code">错误码</param>
            public void OnRenderFail(string msg, int code)
            {
                string _message = "OnRenderFail";
                Debug.LogError("<Unity Log>..." + _message);
                // Render results change nothing unless canShowXX is false, in which case the ad is
                // closed.
                if (!GlobalOperate.canShowXX())
                    Singeton<AdFunctionScript>.Instance.CloseNativeAd();
            }

            /// <summary>
            /// 广告渲染成功回调，该回调对应代码位申请方式中的模板广告类型方式，其他情况不会返回
            /// </summary>
            /// <param name="width">模板广告渲染大小，宽</param>
            /// <param name="height">模板广告渲染大小，高</param>
            public void OnRenderSuccess(float width, float height)
            {
                string _message = "OnRenderSuccess";
                Debug.LogError("<Unity Log>..." + _message);
                if (!GlobalOperate.canShowXX()) 
                    Singeton<AdFunctionScript>.Instance.CloseNativeAd();
            }

        }
        #endregion
        #endregion

        #region 插屏全屏
        /// <summary>
        /// 加载模板表现形式的全屏视频广告（竖版）
        /// </summary>
        public void LoadExpressFullscreenV()
        {
            string uuid = "";
            // Both the vertical and the horizontal express variants load AdInfo.JL with GDT
            // template 2.0 turned on, so they behave the same.
            uuid = AdInfo.JL; 
            LoadFullscreenAd(uuid, true);
        }

        /// <summary>
        /// 加载模板表现形式的全屏视频广告（横版）
        /// </summary>
        private void LoadExpressFullscreenH()
        {
            string uuid = "";
            uuid = AdInfo.JL;
            LoadFullscreenAd(uuid, true);
        }

        /// <summary>
        /// 加载原生表现形式的全屏视频广告
        /// </summary>
        private void LoadNormalFullscreenV()
        {
            string uuid = "";
            // Same unit with template 2.0 turned off.
            uuid = AdInfo.JL;
            LoadFullscreenAd(uuid, false);
        }

        /// <summary>
        /// 加载全屏视频
        /// 做appid的一个调整，没有这个字段，就用主包的appid
        /// </summary>
        /// <param name="unitID">广告位ID，推荐使用编辑器代码提示</param>
        /// <param name="useExpress2IfCanForGDT">开启后如果GDT配置了模板2.0广告,优先加载模板2.0广告</param>
        public void LoadFullscreenAd(string unitID, bool useExpress2IfCanForGDT)
        {
            // The template 2.0 switch is also passed as the first argument of the Java video
            // option, and the video is not muted.
            ABUFullScreenVideoAd.LoadFullScreenVideoAd(new ABUAdUnit.Builder(1)
                .SetCodeId(unitID)
                .SetUseExpress2IfCanForGDT(useExpress2IfCanForGDT)
                .SetImageAcceptedSize(1080, 1920)
                .SetTTVideoOption(getFullVideoOrFeedTTVideoOption(useExpress2IfCanForGDT, false))
                .Build(),
                new FullScreenVideoAdCallback(this));
        }

        /// <summary>
        /// 获取全屏视频/信息流的视频配置
        /// </summary>
        private AndroidJavaObject getFullVideoOrFeedTTVideoOption(bool useExpress2IfCanForGDT, bool muted)
        {
            // Fetches and caches the Java manager on first use. If GetAdManager returns null, the
            // Call below throws NullReferenceException, and the lookup is tried again on the next
            // call.
            if (mAdManager == null)
            {
                mAdManager = ABUAdSDK.GetAdManager();
            }
            // Asks the Java manager for a video option built from the two flags. LoadFullscreenAd,
            // LoadInterstitalAd and both native loads use it.
            return mAdManager.Call<AndroidJavaObject>("getTTVideoOption", useExpress2IfCanForGDT, muted);
        }

        /// <summary>
        /// 获取激励视频的视频配置
        /// </summary>
        private AndroidJavaObject getRewardVideoTTVideoOption(bool muted)
        {
            if (mAdManager == null)
            {
                mAdManager = ABUAdSDK.GetAdManager();
            }
            // Same lazy manager lookup. Only the muted flag is passed for rewarded video.
            return mAdManager.Call<AndroidJavaObject>("getRewardTTVideoOption", muted);
        }

        /// <summary>
        /// 获取Admob原生广告配置
        /// </summary>
        private AndroidJavaObject getAdmobNativeAdOptions()
        {
            if (mAdManager == null)
            {
                mAdManager = ABUAdSDK.GetAdManager();
            }
            // Same lazy lookup. The options object goes into both native ad builders.
            return mAdManager.Call<AndroidJavaObject>("getAdmobNativeAdOptions");
        }


        #region 全屏视频广告回调接口定义

        /// <summary>
        /// 全屏视频广告回调监听
        /// </summary>
        private sealed class FullScreenVideoAdCallback : ABUFullScreenVideoAdCallback
        {
            private AdFunctionScript example;

            public FullScreenVideoAdCallback(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告加载失败回调
            /// </summary>
            /// <param name="code">错误码</param>
            /// <param name="message">错误信息</param>
            public void OnError(int code, string message)
            {
                string _message = "OnFullScreenError-- code : " + code + "--message : " + message;
                Debug.LogError("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 广告加载成功回调
            /// </summary>
            /// <param name="ad">广告对象</param>
            public void OnFullScreenVideoAdLoad(object ad)
            {
                Debug.Log("<Unity Log>...OnFullScreenVideoAdLoad");
                // Shows at once only when the video was already cached (fullVideoAdLoadSuccess);
                // else OnFullScreenVideoAdCached sets the flag and sends the show command.
                if (fullVideoAdLoadSuccess)
                {
                    Singeton<AdFunctionScript>.Instance.FunctionDispatch("fullscreen_show");
                }
            }

            /// <summary>
            /// 广告加载成功回调&视频缓存成功回调
            /// </summary>
            public void OnFullScreenVideoAdCached()
            {
                Debug.Log("<Unity Log>...OnFullScreenVideoAdCached");
                // The flag is set before the dispatch, so this show attempt passes the flag check
                // and then depends on the SDK's isReady.
                fullVideoAdLoadSuccess = true;
                Singeton<AdFunctionScript>.Instance.FunctionDispatch("fullscreen_show");
            }
        }
        #endregion

        #region 全屏视频交互回调接口定义
        /// <summary>
        /// 全屏视频广告交互回调
        /// </summary>
        private sealed class FullScreenVideoAdInteractionCallback : ABUFullScreenVideoAdInteractionCallback
        {
            private AdFunctionScript example;

            public FullScreenVideoAdInteractionCallback(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 渲染失败回调
            /// </summary>
            /// <param name="message"></param>
            /// <param name="code"></param>
            public void OnViewRenderFail(int code, string message)
            {
                string _message = "code : " + code + "--message = " + message;
                Log.D("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 全屏视频广告展示回调
            /// </summary>
            public void OnAdShow()
            {
                Debug.Log("<Unity Log>...FullScreenVideoAd show");
                // The flag is cleared as soon as the ad appears, so this ad cannot be shown again.
                // The ecpm values below are only logged and not stored in VideoInfo.
                fullVideoAdLoadSuccess = false;

                #region ECPM验证

                string preEcpm = ABUFullScreenVideoAd.GetPreEcpm();
                string ritID = ABUFullScreenVideoAd.GetAdNetworkRitId();
                string adnName = ABUFullScreenVideoAd.GetAdRitInfoAdnName();
                Debug.Log("<Unity Log>..., ecpm:" + preEcpm
                    + ",  ritID:" + ritID + ",  adnName:" + adnName);

                #endregion
            }
            /// <summary>
            /// 视频栏点击回调
            /// </summary>
            public void OnAdVideoBarClick()
            {
                Debug.Log("<Unity Log>...FullScreenVideoAd bar click");
            }

            /// <summary>
            /// 广告关闭回调
            /// </summary>
            public void OnAdClose()
            {
                Debug.Log("<Unity Log>...FullScreenVideoAd close");
                fullVideoAdLoadSuccess = false;
            }

            /// <summary>
            /// 视频播放完成回调
            /// </summary>
            public void OnVideoComplete()
            {
                Debug.Log("<Unity Log>...FullScreenVideoAd complete");
            }

            /// <summary>
            /// 视频播放失败回调
            /// </summary>
            /// <param name="errCode">视频播放的错误码</param>
            /// <param name="errMsg">视频播放的错误信息</param>
            public void OnVideoError(int errCode, string errMsg)
            {
                Debug.LogError(" < Unity Log > ...play error code:" + errCode + ",errMsg:" + errMsg);//次级回调
            }

            /// <summary>
            /// 全屏视频跳过按钮回调
            /// </summary>
            public void OnSkippedVideo()
            {
                string _message = "FullScreenVideoAd OnSkippedVideo for Android";
                Debug.Log(" <Unity Log> ..." + _message);
            }
            /**
             * 加载融合广告失败事件返回约束条件未满足的原因： 
             * ERR_AD_AGE        限制模式开启后的流控
             * ERR_USER_AGE      广告位年龄限制流控
             * ERR_NEW_USER      新用户保护流控
             * ERR_AD_INTERVAL   冷启动流控
             * ERR_FIX_INTERVAL  每天曝光上限流控
             * ERR_AD_CAPPING    曝光上限流控
             * ERR_AGGRE_CAPPING 激励视频、全屏视频的聚合曝光上限流控
             * ERR_DRAFT         广告配置不符合展现形式
             * ERR_NO_READ/ERR_NO_CONFIG/ERR_NO_INIT  广告依赖问题
             **/
            public void OnWaterfallRitFillFail(string fillFailMessageInfo)
            {
                Debug.Log("<Unity Log>...fillFailMessageInfo:" + fillFailMessageInfo);//转换为json对象
            }
            public void OnAdShowFailed(int errcode, string errorMsg)
            {
                Debug.Log("<Unity Log>...OnAdShowFailed Errcode:" + errcode + ", errMsg:" + errorMsg);//转换为json对象
            }
        }
        #endregion


        /// <summary>
        /// 播放视频
        /// 调用前先加载活动广告并且成功,以potKey 为KEY
        /// 活动广告播放前，先buildAndShowExperienceAD，如果返回false，再播放活动广告
        /// </summary>
        public void ShowFullscreenAd()
        {
            // Needs both the cached flag and the SDK's isReady. If either fails, the user sees a
            // toast.
            if (!fullVideoAdLoadSuccess || !ABUFullScreenVideoAd.isReady())
            {
                string _message = "请先加载广告或等待广告加载完成";
                Debug.Log("<Unity Log>..." + _message);
                ToastManager.Instance.ShowToast(_message);
            }
            else
            {
                //见枚举类型ABURitSceneType，会影响上报相关信息
                Dictionary<string, object> fullScreenVideoExtraDictionary = new Dictionary<string, object>();
                //提供运营过程中的比较重要的几种场景
                fullScreenVideoExtraDictionary.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneType, ABURitSceneType.ABURitSceneType_game_finish_rewards);
                // The show call receives this dictionary, so the show is reported with scene type
                // BURitSceneType_custom and the description "custom info".
                Dictionary<string, object> customExtraInfoDictionary = new Dictionary<string, object>();
                customExtraInfoDictionary.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneType, ABURitSceneType.BURitSceneType_custom);
                customExtraInfoDictionary.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneDescription, "custom info");

                ABUFullScreenVideoAd.ShowFullVideoAdWithRitScene(new FullScreenVideoAdInteractionCallback(this), customExtraInfoDictionary);
            }
        }
        #endregion

        #region 插屏(底部)
        /// <summary>
        /// 加载插屏
        /// 做appid的一个调整，没有这个字段，就用主包的appid
        /// </summary>
        /// <param name="useExpress2IfCanForGDT">开启后如果GDT配置了模板2.0广告,优先加载模板2.0广告</param>
        public void LoadInterstitalAd(bool useExpress2IfCanForGDT)
        {
            string uuid = "";
            uuid = AdInfo.CP; 

            // Bottom interstitial unit: code id AdInfo.CP, requested image size 414x300, express
            // rendering, and the same template 2.0 flag for both the video option and GDT.
            ABUAdUnit adUnit = new ABUAdUnit.Builder(1)
                .SetCodeId(uuid)
                .SetImageAcceptedSize(414, 300)
                .SetExpressIfCan(true)
                .SetTTVideoOption(getFullVideoOrFeedTTVideoOption(useExpress2IfCanForGDT, false))
                .SetUseExpress2IfCanForGDT(useExpress2IfCanForGDT)
                .Build();
            ABUInterstitialAd.LoadInterstitialAd(adUnit, new InterstitialAdCallback(this));
        }

        #region 插屏广告回调接口定义

        /// <summary>
        /// 插屏广告回调监听
        /// </summary>
        private sealed class InterstitialAdCallback : ABUInterstitialAdCallback
        {
            private AdFunctionScript example;

            public InterstitialAdCallback(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告加载失败回调
            /// </summary>
            /// <param name="code">错误码</param>
            /// <param name="message">错误信息</param>
            public void OnError(int code, string message)
            {
                string _message = "OnError-- code : " + code + "--message : " + message;
                Debug.LogError("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 广告加载成功回调
            /// </summary>
            /// <param name="ad">广告对象</param>
            public void OnInterstitialAdLoad(object ad)
            {
                Debug.Log("<Unity Log>...OnInterstitialAdLoad");
                // Only this callback opens the show gate. Load errors leave the flag as it was.
                interstitialAdLoadSuccess = true;
            }
        }
        #endregion
        #region 插屏广告交互回调接口定义
        /// <summary>
        /// 插屏广告交互回调
        /// </summary>
        private sealed class InterstitialAdInteractionCallback : ABUInterstitialAdInteractionCallback
        {
            private AdFunctionScript example;
            public InterstitialAdInteractionCallback(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告点击回调
            /// </summary>
            public void OnAdClicked()
            {
                Debug.Log("<Unity Log>...InterstitialAd click");
            }

            /// <summary>
            /// 广告展示回调
            /// </summary>
            public void OnAdShow()
            {
                Debug.Log("<Unity Log>...InterstitialAd OnAdShow");
                // Cleared on show and again on dismiss, so every display needs a new load.
                interstitialAdLoadSuccess = false;

                #region ECPM验证

                string preEcpm = ABUInterstitialAd.GetPreEcpm();
                string ritID = ABUInterstitialAd.GetAdNetworkRitId();
                string adnName = ABUInterstitialAd.GetAdRitInfoAdnName();
                Debug.Log("<Unity Log>..., ecpm:" + preEcpm
                    + ",  ritID:" + ritID + ",  adnName:" + adnName);

                #endregion
            }

            /// <summary>
            /// 广告关闭回调
            /// </summary>
            public void OnAdDismiss()
            {
                Debug.Log("<Unity Log>...InterstitialAd OnAdDismiss");
                interstitialAdLoadSuccess = false;

            }

            /**
             * 加载融合广告失败事件返回约束条件未满足的原因： 
             * ERR_AD_AGE        限制模式开启后的流控
             * ERR_USER_AGE      广告位年龄限制流控
             * ERR_NEW_USER      新用户保护流控
             * ERR_AD_INTERVAL   冷启动流控
             * ERR_FIX_INTERVAL  每天曝光上限流控
             * ERR_AD_CAPPING    曝光上限流控
             * ERR_AGGRE_CAPPING 激励视频、全屏视频的聚合曝光上限流控
             * ERR_DRAFT         广告配置不符合展现形式
             * ERR_NO_READ/ERR_NO_CONFIG/ERR_NO_INIT  广告依赖问题
             **/
            public void OnWaterfallRitFillFail(string fillFailMessageInfo)
            {
                Debug.Log("<Unity Log>...fillFailMessageInfo:" + fillFailMessageInfo);//转换为json对象
            }
            public void OnAdShowFailed(int errcode, string errorMsg)
            {
                Debug.Log("<Unity Log>...OnAdShowFailed Errcode:" + errcode + ", errMsg:" + errorMsg);//转换为json对象
            }
        }
        #endregion
        #endregion

        #region 插屏(全屏)

        public void LoadInterstitalFullAd(bool useExpress2IfCanForGDT)
        {
            string uuid = "";
            // The full interstitial takes only a code id, the user id string (empty when the user
            // data is null), and a callback. No ABUAdUnit is built here.
            uuid = AdInfo.CQP; 
            string userId = GlobalOperate.GetUserData("id")+"";
            ABUInterstitialFullAd.LoadInterstitialFullAd(
                uuid, //广告位id
                userId, //可选
                new InterstitialFullAdCallback(this));
        }

        #region 插屏广告回调接口定义

        /// <summary>
        /// 插屏广告回调监听
        /// </summary>
        private sealed class InterstitialFullAdCallback : ABUInterstitialFullAdCallback
        {
            private AdFunctionScript example;

            public InterstitialFullAdCallback(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告加载失败回调
            /// </summary>
            /// <param name="code">错误码</param>
            /// <param name="message">错误信息</param>
            public void OnError(int code, string message)
            {
                string _message = "OnError-- code : " + code + "--message : " + message;
                Debug.LogError("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 广告加载成功回调
            /// </summary>
            /// <param name="ad">广告对象</param>
            public void OnInterstitialFullAdLoad(object ad)
            {
                Debug.Log("<Unity Log>...OnInterstitialFullAdLoad");
                // If an automatic show was requested, this dispatches it, and FunctionDispatch
                // applies its GetIsPut and account-status checks to that show.
                interstitialFullAdLoadSuccess = true;
                if (Singeton<AdFunctionScript>.Instance.isInterstitalFullAdShow)
                {
                    Singeton<AdFunctionScript>.Instance.FunctionDispatch("interstitial_full_show");
                }
            }
            /// <summary>
            /// 广告加载成功回调&视频缓存成功回调
            /// </summary>
            public void OnInterstitialFullCached()
            {
                Debug.Log("<Unity Log>...OnInterstitialFullAdLoad");
                // Same handling as the load callback. When both callbacks fire with
                // isInterstitalFullAdShow true, two show commands are sent; this one sets the flag
                // again first, so only ABUInterstitialFullAd.isReady() can refuse the second.
                interstitialFullAdLoadSuccess = true;
                if (Singeton<AdFunctionScript>.Instance.isInterstitalFullAdShow)
                {
                    Singeton<AdFunctionScript>.Instance.FunctionDispatch("interstitial_full_show");
                }
            }
        }
        #endregion
        #region 插屏广告交互回调接口定义
        /// <summary>
        /// 插屏广告交互回调
        /// </summary>
        private sealed class InterstitialFullAdInteractionCallback : ABUInterstitialFullAdInteractionCallback
        {
            private AdFunctionScript example;
            public InterstitialFullAdInteractionCallback(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告点击回调
            /// </summary>
            public void OnAdClicked()
            {
                Debug.Log("<Unity Log>...InterstitialAd click");
            }

            /// <summary>
            /// 广告展示回调
            /// </summary>
            public void OnAdShow()
            {
                Debug.Log("<Unity Log>...InterstitialAd OnAdShow");
                // Cleared on show; the cached callback sets it again, so isReady() is what stops a
                // second automatic show of the same ad.
                interstitialFullAdLoadSuccess = false;

                #region ECPM验证

                string preEcpm = ABUInterstitialFullAd.GetPreEcpm();
                string ritID = ABUInterstitialFullAd.GetAdNetworkRitId();
                string adnName = ABUInterstitialFullAd.GetAdRitInfoAdnName();
                Debug.Log("<Unity Log>..., ecpm:" + preEcpm
                    + ",  ritID:" + ritID + ",  adnName:" + adnName);

                #endregion
            }

            /// <summary>
            /// 广告关闭回调
            /// </summary>
            public void OnAdDismiss()
            {
                Debug.Log("<Unity Log>...InterstitialAd OnAdDismiss");
                interstitialFullAdLoadSuccess = false;
                // After clearing the flag, it calls GlobalOperate.ShowChaQuanPing with 1, so the
                // game code runs on every dismissal of the full interstitial.
                GlobalOperate.ShowChaQuanPing(1);

            }

            /**
             * 加载融合广告失败事件返回约束条件未满足的原因： 
             * ERR_AD_AGE        限制模式开启后的流控
             * ERR_USER_AGE      广告位年龄限制流控
             * ERR_NEW_USER      新用户保护流控
             * ERR_AD_INTERVAL   冷启动流控
             * ERR_FIX_INTERVAL  每天曝光上限流控
             * ERR_AD_CAPPING    曝光上限流控
             * ERR_AGGRE_CAPPING 激励视频、全屏视频的聚合曝光上限流控
             * ERR_DRAFT         广告配置不符合展现形式
             * ERR_NO_READ/ERR_NO_CONFIG/ERR_NO_INIT  广告依赖问题
             **/
            public void OnWaterfallRitFillFail(string fillFailMessageInfo)
            {
                // A fill failure also clears the flag, so ShowInterstitalFullAd refuses until a
                // new load succeeds.
                interstitialFullAdLoadSuccess = false;
                Debug.Log("<Unity Log>...fillFailMessageInfo:" + fillFailMessageInfo);//转换为json对象
            }
            public void OnAdShowFailed(int errcode, string errorMsg)
            {
                Debug.Log("<Unity Log>...OnAdShowFailed Errcode:" + errcode + ", errMsg:" + errorMsg);//转换为json对象
            }
        }

        /// <summary>
        /// 播放视频
        /// 调用前先加载活动广告并且成功,以potKey 为KEY
        /// 活动广告播放前，先buildAndShowExperienceAD，如果返回false，再播放活动广告
        /// </summary>
        private void ShowInterstitalFullAd()
        {
            // Unlike the rewarded and full-screen paths, a refusal here is only logged and the
            // user sees no toast.
            if (!interstitialFullAdLoadSuccess || !ABUInterstitialFullAd.isReady())
            {
                string _message = "请先加载广告或等待广告加载完成";
                Debug.Log("<Unity Log>..." + _message);
            }
            else
            {
                ABUInterstitialFullAd.ShowInteractionAd(new InterstitialFullAdInteractionCallback(this));
            }
        }
        #endregion

        /// <summary>
        /// 播放视频
        /// 调用前先加载活动广告并且成功,以potKey 为KEY
        /// 活动广告播放前，先buildAndShowExperienceAD，如果返回false，再播放活动广告
        /// </summary>
        private void ShowInterstitalAd()
        {
            // Same gate pattern: the load flag and the SDK's isReady must both hold. Otherwise it
            // only logs.
            if (!interstitialAdLoadSuccess || !ABUInterstitialAd.isReady())
            {
                string _message = "请先加载广告或等待广告加载完成";
                Debug.Log("<Unity Log>..." + _message);
            }
            else
            {
                ABUInterstitialAd.ShowInteractionAd(new InterstitialAdInteractionCallback(this));
            }
        }

        #endregion

        #region 开屏广告
        /// <summary>
        /// 加载开屏(原生)
        /// </summary>
        public void LoadNormalSplashAd()
        {
            string uuid = "";
            uuid = AdInfo.KP;
            // Normal splash unit: code id AdInfo.KP, full-screen button type, downloads without a
            // popup, requested image size 1080x1920, no express rendering.
            ABUAdUnit adUnit = new ABUAdUnit.Builder(1)
                .SetCodeId(uuid)
                .setSplashButtonType(ABUSplashButtonType.ABUSplashButtonTypeFullScreen)
                .setDownloadType(ABUDownloadType.DOWNLOAD_TYPE_NO_POPUP)
                .SetImageAcceptedSize(1080, 1920)
                .SetExpressIfCan(false)
                .setSplashButtonType(ABUSplashButtonType.ABUSplashButtonTypeFullScreen)
                .Build();
            SetSplashUserData();//安全透传设置要在load广告之前使用，否则无效
            ABUSplashAd.LoadSplashAd(adUnit, new SplashAdListener(this), 3);

        }
        /// <summary>
        /// 加载开屏(模板)
        /// </summary>
        public void LoadExpressSplashAd()
        {
            string uuid = "";
            uuid = AdInfo.KP;
            // Express splash unit: same code id, download-bar button type, downloads with a popup,
            // and an express view size of 1080x1920.
            ABUAdUnit adUnit = new ABUAdUnit.Builder(1)
                .SetCodeId(uuid)
                .setSplashButtonType(ABUSplashButtonType.ABUSplashButtonTypeDownloadBar)
                .setDownloadType(ABUDownloadType.DOWNLOAD_TYPE_POPUP)
                .SetExpressIfCan(true)
                // 模板广告，支持扩展选项,请按照申请文档执行
                .SetExpressViewAcceptedSize(1080, 1920)
                .setSplashButtonType(ABUSplashButtonType.ABUSplashButtonTypeDownloadBar)
                .Build();
            SetSplashUserData();//安全透传设置要在load广告之前使用，否则无效
            ABUSplashAd.LoadSplashAd(adUnit, new SplashAdListener(this), 3);
        }

        /// <summary>
        /// Registers AdInfo.AppID and the splash code id AdInfo.KP for the ABUAdnPangle network.
        /// Both splash loads call it before they load.
        /// </summary>
        public void SetSplashUserData()
        {
            string appId = "";
            string posId = "";
            appId = AdInfo.AppID;
            posId = AdInfo.KP;
            ABUSplashAd.SetUserData(ABUAdnType.ABUAdnPangle, appId, posId);
        }
        /// <summary>
        /// 播放广告
        /// </summary>
        public void ShowSplashAd()
        {
            // Only the flag is checked here. Unlike the other show methods, no SDK readiness call
            // is made.
            if (!splashAdLoadSuccess)
            {
                string _message = "请先加载广告或等待广告加载完成";
                Debug.Log("<Unity Log>..." + _message);
            }
            else
            {
                ABUSplashAd.ShowSplashAd(new SplashAdInteractionListener(this));
            }
        }

        #region 开屏广告加载回调接口定义
        /// <summary>
        /// 开屏广告回调监听
        /// </summary>
        private sealed class SplashAdListener : ABUSplashAdListener
        {
            private AdFunctionScript example;

            public SplashAdListener(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告加载失败回调
            /// </summary>
            /// <param name="code">错误码</param>
            /// <param name="message">错误信息</param>
            public void OnError(int code, string message)
            {
                string _message = "OnError-- code : " + code + "--message : " + message;
                Debug.LogError("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 广告加载成功回调
            /// </summary>
            /// <param name="ad">广告对象</param>
            public void OnSplashAdLoad(ABUSplashAd ad)
            {
                Debug.Log("<Unity Log>...OnSplashAdLoad");
                // Only a successful load opens the gate. Errors and timeouts leave the flag as it
                // was.
                splashAdLoadSuccess = true;
            }

            /// <summary>
            /// 开屏广告加载素材超时
            /// </summary>
            public void OnAdLoadTimeout()
            {
                // A material timeout is only logged and does not clear splashAdLoadSuccess.
                Debug.Log("<Unity Log>...OnAdLoadTimeout");
            }
        }
        #endregion

        #region 开屏广告显示回调接口定义
        /// <summary>
        /// 开屏广告交互回调
        /// </summary>
        private sealed class SplashAdInteractionListener : ABUSplashAdInteractionListener
        {
            private AdFunctionScript example;

            public SplashAdInteractionListener(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告点击回调
            /// </summary>
            public void OnAdClicked()
            {
                Debug.Log("<Unity Log>...SplashAd click");
            }

            /// <summary>
            /// 广告展示回调
            /// </summary>
            public void OnAdShow()
            {
                Debug.Log("<Unity Log>...SplashAd show");
                // Cleared on show, skip and close, so each splash is shown at most once through
                // ShowSplashAd.
                splashAdLoadSuccess = false;

                #region ECPM验证

                string preEcpm = ABUSplashAd.GetPreEcpm();
                string ritID = ABUSplashAd.GetAdNetworkRitId();
                string adnName = ABUSplashAd.GetAdRitInfoAdnName();
                Debug.Log("<Unity Log>..., ecpm:" + preEcpm
                    + ",  ritID:" + ritID + ",  adnName:" + adnName);

                #endregion
            }

            /// <summary>
            /// 广告跳过（用户点击跳过按钮）
            /// </summary>
            public void OnAdSkip()
            {
                Debug.Log("<Unity Log>...SplashAd skip");
                splashAdLoadSuccess = false;
            }

            /// <summary>
            /// 广告倒计时结束（开屏广告自动结束倒计时）
            /// </summary>
            public void OnAdTimeOver()
            {
                Debug.Log("<Unity Log>...SplashAd OnAdTimeOver");
            }

            /// <summary>
            /// 用户点击跳过按钮或开屏广告倒计时结束时会触发此回调
            /// </summary>
            public void OnAdClose()
            {
                Debug.Log("<Unity Log>...SplashAd CLOSE");
                splashAdLoadSuccess = false;
            }

            /**
             * 加载融合广告失败事件返回约束条件未满足的原因： 
             * ERR_AD_AGE        限制模式开启后的流控
             * ERR_USER_AGE      广告位年龄限制流控
             * ERR_NEW_USER      新用户保护流控
             * ERR_AD_INTERVAL   冷启动流控
             * ERR_FIX_INTERVAL  每天曝光上限流控
             * ERR_AD_CAPPING    曝光上限流控
             * ERR_AGGRE_CAPPING 激励视频、全屏视频的聚合曝光上限流控
             * ERR_DRAFT         广告配置不符合展现形式
             * ERR_NO_READ/ERR_NO_CONFIG/ERR_NO_INIT  广告依赖问题
             **/
            public void OnWaterfallRitFillFail(string fillFailMessageInfo)
            {
                Debug.Log("<Unity Log>...fillFailMessageInfo:" + fillFailMessageInfo);//转换为json对象
            }
            public void OnAdShowFailed(int errcode, string errorMsg)
            {
                Debug.Log("<Unity Log>...OnAdShowFailed Errcode:" + errcode + ", errMsg:" + errorMsg);//转换为json对象
            }
        }
        #endregion
        #endregion

        #region banner

        public void LoadBannerAd()
        {
            string uuid = "";
            uuid = AdInfo.BN;
            // Banner unit: code id AdInfo.BN, auto-refresh time 10, requested image size 1080x200.
            // The single banner_load_show command both loads and shows, because no separate show
            // call is made.
            ABUAdUnit adUnit = new ABUAdUnit.Builder(1)
                .SetCodeId(uuid)
                .SetAutoRefreshTime(10)
                .SetImageAcceptedSize(1080, 200)
                .Build();
            ABUBannerAd.LoadBannerAd(adUnit,
                new BannerAdCallback(this),
                new BannerAdInteractionCallback(this));
        }

        #region 演示类
        /// <summary>
        /// Banner广告回调监听
        /// </summary>
        private sealed class BannerAdCallback : ABUBannerAdCallback
        {
            private AdFunctionScript example;

            public BannerAdCallback(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告加载失败回调
            /// </summary>
            /// <param name="code">错误码</param>
            /// <param name="message">错误信息</param>
            public void OnError(int code, string message)
            {
                string _message = "OnError-- code : " + code + "--message : " + message;
                Debug.LogError("<Unity Log>..." + _message);
                Debug.Log(" BannerAdMng.CloseBanner()   003");
                // A load error closes the banner through BannerAdMng.
                BannerAdMng.CloseBanner();
            }

            /// <summary>
            /// 广告加载成功回调
            /// </summary>
            /// <param name="ad">广告对象</param>
            public void OnBannerAdLoad(ABUBannerAd ad)
            {
                Debug.Log("<Unity Log>...OnBannerAdLoad");
            }

            /**
             * 加载融合广告失败事件返回约束条件未满足的原因： 
             * ERR_AD_AGE        限制模式开启后的流控
             * ERR_USER_AGE      广告位年龄限制流控
             * ERR_NEW_USER      新用户保护流控
             * ERR_AD_INTERVAL   冷启动流控
             * ERR_FIX_INTERVAL  每天曝光上限流控
             * ERR_AD_CAPPING    曝光上限流控
             * ERR_AGGRE_CAPPING 激励视频、全屏视频的聚合曝光上限流控
             * ERR_DRAFT         广告配置不符合展现形式
             * ERR_NO_READ/ERR_NO_CONFIG/ERR_NO_INIT  广告依赖问题
             **/
            public void OnWaterfallRitFillFail(string fillFailMessageInfo)
            {
                UnityEngine.Debug.Log(" BannerAdMng.CloseBanner()   004");
                // A fill failure also closes the banner before it is logged.
                BannerAdMng.CloseBanner();
                Debug.Log("<Unity Log>...fillFailMessageInfo:" + fillFailMessageInfo);//转换为json对象
            }
        }

        /// <summary>
        /// Banner广告交互回调使用类
        /// </summary>
        private sealed class BannerAdInteractionCallback : ABUBannerAdInteractionCallback
        {
            private AdFunctionScript example;

            public BannerAdInteractionCallback(AdFunctionScript example)
            {
                this.example = example;
            }

            /// <summary>
            /// 广告点击回调
            /// </summary>
            public void OnAdClicked()
            {
                Debug.Log("<Unity Log>...BannerAd OnAdClicked");
            }

            /// <summary>
            /// 广告展示回调
            /// </summary>
            public void OnAdShow()
            {
                // A banner that appears while canShowBanner is false is closed at once, and its
                // parameters are not applied.
                if (!GlobalOperate.canShowBanner())
                {
                    BannerAdMng.CloseBanner(); 
                    return;
                }
                Debug.Log("<Unity Log>...BannerAd OnAdShow");
                Debug.Log("<Unity Log>...BannerAd OnAdShow关于虚拟导航栏广告类型：" +
                    ABUBannerAd.GetAdRitInfoAdnName());
                // Runs only for banners that are allowed to stay, and applies settings based on
                // the network that served the ad.
                ABUBannerAd.SetParamsByAdnName();
            }

            /// <summary>
            /// 广告关闭回调
            /// </summary>
            public void OnAdDismiss()
            {
                // On dismiss, BannerAdMng.Instance.ShowBannerDelay is asked to bring a banner
                // back.
                BannerAdMng.Instance.ShowBannerDelay();
                Debug.Log("<Unity Log>...BannerAd OnAdDismiss");
            }
        }
        #endregion
        /// <summary>
        /// APP下载类型广告回调监听类
        /// </summary>
        private sealed class AppDownloadListener : ABUAppDownloadCallback
        {

            private AdFunctionScript example;
            public AppDownloadListener(AdFunctionScript example)
            {
                this.example = example;
            }
            /// <summary>
            /// 下载已经暂停并等待
            /// </summary>
            public void OnIdle()
            {
                string _message = "AppDownload idle";
                Debug.Log("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 下载中被回调
            /// </summary>    
            /// <param name="totalBytes">进度百分之百的节数</param>    
            /// <param name="currBytes">完成百分之多少</param>    
            /// <param name="fileName">文件名</param>    
            /// <param name="appName">应用名</param>
            public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
            {
                // Progress is a fraction computed in double. Example: currBytes 512 and totalBytes
                // 2048 log 0.25. A totalBytes of 0 gives NaN or Infinity instead of an exception.
                string _message = "AppDownload Active---appName:" + appName + "; progress:"+((double)currBytes/totalBytes);
                Debug.Log("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 暂停的时候回调
            /// </summary>    
            /// <param name="totalBytes">进度百分之百的节数</param>    
            /// <param name="currBytes">完成百分之多少</param>  
            /// <param name="fileName">文件名</param>    
            /// <param name="appName">应用名</param>
            public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
            {
                string _message = "AppDownload Paused---appName:" + appName;
                Debug.Log("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 下载失败回调
            /// </summary>    
            /// <param name="totalBytes">进度百分之百的节数</param>    
            /// <param name="currBytes">完成百分之多少</param>  
            /// <param name="fileName">文件名</param>    
            /// <param name="appName">应用名</param>
            public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
            {
                string _message = "AppDownload Failed---appName:" + appName;
                Debug.Log("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 下载成功回调
            /// </summary>    
            /// <param name="totalBytes">进度百分之百的节数</param>    
            /// <param name="fileName">文件名</param>    
            /// <param name="appName">应用名</param>
            public void OnDownloadFinished(long totalBytes, string fileName, string appName)
            {
                string _message = "AppDownload Finished---appName:" + appName;
                Debug.Log("<Unity Log>..." + _message);
            }

            /// <summary>
            /// 安装完成回调
            /// </summary>    
            /// <param name="fileName">文件名</param>    
            /// <param name="appName">应用名</param>
            public void OnInstalled(string fileName, string appName)
            {
                string _message = "App Installed---appName:" + appName;
                Debug.Log("<Unity Log>..." + _message);
            }
        }
        #endregion

        #region 可视化测试工具

        /// <summary>
        /// 可视化测试工具
        /// </summary>
        public void LauchVisiableTestTool()
        {

            // Opens the SDK's visual debug tool whenever the command arrives.
            ABUAdSDK.LauchVisualDebugTool();
            Debug.LogError("<Unity Log>开启可视化测试工具");
        }
        #endregion

        #region 聚合设置
        /// <summary>
        ///  自定义用户分群标签
        /// </summary>
        public void setUserSegment()
        {
            // Every call sends the same fixed sample segment: three custom keys, user id 1234,
            // channel values, group1, age 30, female.
            Dictionary<string, string> customDataDictionary = new Dictionary<string, string>();
            customDataDictionary.Add("key1", "value1");
            customDataDictionary.Add("key2", "value2");
            customDataDictionary.Add("key3", "value3");

            ABUUserInfoForSegment userInfoForSegment = new ABUUserInfoForSegment.Builder()
                .SetUserID("1234")
                .SetChannel("Apple")
                .SetSubChannel("AppleStore")
                .SetUserGroup("group1")
                .SetAge(30)
                .SetGender(ABUUserInfoGender.ABUUserInfoGenderFemale)
                .setCustomDataDictionary(customDataDictionary)
                .Build();

            // Concatenating customDataDictionary writes the dictionary's type name, not its
            // entries, so the log shows only the user id, channel and age values.
            string logString = "userID:" + userInfoForSegment.userID 
                + ", channel:" + userInfoForSegment.channel 
                + ", age:" + userInfoForSegment.age.ToString()
                + ", custom:" + userInfoForSegment.customDataDictionary;
            ABUAdSDK.SetUserInfoForSegment(userInfoForSegment);
            Debug.LogError("<Unity Log>setUserSegment completed.请在埋点中验证设置成功(测试验证):" + logString);
        }

        public void setThemeMode(ABUAdSDKThemeStatus themeStatus)
        {
            // Passes the theme to the SDK, which applies it if it can, and logs the enum name.
            ABUAdSDK.SetThemeStatusIfCan(themeStatus);
            Debug.LogError("<Unity Log>themeStatus change to: "+ themeStatus.ToString());
        }
        /// <summary>
        /// 隐私权限配置
        /// </summary>
        public void setPrivacyConfig()
        {
            if (this.privacyConfig == null)
            {
                // The first call sets location off with coordinates 0.5, wifi and external-write
                // use on, and every other flag off.
                this.privacyConfig = new ABUPrivacyConfig.Builder()
                    .SetLimitPersonalAds(false)
                    .SetCanUseLocation(false)
                    .SetLongitude(0.5)
                    .SetLatitude(0.5)
                    .SetNotAdult(false)
                    .SetLimitProgrammaticAds(false)
                    .SetCanUsePhoneState(false)
                    .SetCanUseWifiState(true)
                    .SetCanUseWriteExternal(true)
                    .Build();
            }
            else
            {
                // Each later call inverts every flag. Coordinates become 0.5 when location turns
                // on and 0 when it turns off. Example: the second call gives location on at 0.5,
                // and the third gives location off at 0.
                ABUPrivacyConfig configTemp = new ABUPrivacyConfig.Builder()
                .SetLimitPersonalAds(!this.privacyConfig.limitPersonalAds)
                .SetCanUseLocation(!this.privacyConfig.canUseLocation)
                .SetLongitude(this.privacyConfig.canUseLocation ? 0 : 0.5)
                .SetLatitude(this.privacyConfig.canUseLocation ? 0 : 0.5)
                .SetNotAdult(!this.privacyConfig.notAdult)
                .SetLimitProgrammaticAds(!this.privacyConfig.limitProgrammaticAds)
                .SetCanUsePhoneState(!this.privacyConfig.canUsePhoneState)
                .SetCanUseWifiState(!this.privacyConfig.canUseWifiState)
                .SetCanUseWriteExternal(!this.privacyConfig.canUseWriteExternal)
                .Build();
                this.privacyConfig = configTemp;
            }
            // The current config is sent to the SDK on every call, both after the first build and
            // after each inversion.
            ABUAdSDK.SetPrivacyConfig(this.privacyConfig);
            Log.D("<Unity Log>...SetPrivacyConfig；limitPersonalAds:"
                + this.privacyConfig.limitPersonalAds + "；canUseLocation:"
                + this.privacyConfig.canUseLocation + "；SetLongitude:"
                + this.privacyConfig.longitude + "；SetLatitude:"
                + this.privacyConfig.latitude + "；SetNotAdult:"
                + this.privacyConfig.notAdult + "；SetLimitProgrammaticAds:"
                + this.privacyConfig.limitProgrammaticAds + "；canUsePhoneState:"
                + this.privacyConfig.canUsePhoneState + "；canUseWifiState:"
                + this.privacyConfig.canUseWifiState + "；canUseWriteExternal:"
                + this.privacyConfig.canUseWriteExternal);
        }

        /// <summary>
        /// 获取系统位置授权
        /// </summary>
        public void getSystemLocationPrivilege()
        {
        }
        #endregion
    }
}
