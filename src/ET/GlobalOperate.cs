/*
 * Game-wide state and helpers, on "UI Root/Scene/UI": the login and main panels, the signed-in
 * player's data (from the server's user record), the click throttle, stamina and coin display,
 * the native ad and interstitial requests, and the handlers of the getValue and wxLogin replies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ByteDance.Union;

namespace ET
{
    /// <summary>
    /// Interstitial requests (GlobalOperate.ShowChaQuanPing); 1 only preloads.
    /// </summary>
    public enum CHAQUANPINGAD
    {
        QIANDAO = 2, //签到
    }

    public class GlobalOperate : MonoBehaviour
    {
        public static GlobalOperate instance;
        public static GameObject UILoginPanel;
        public static GameObject UIMainPanel;
        public static bool isLogin = false;
        public static string serverName = "http://127.0.0.1:8080/";

        static Dictionary<string, string> userData = new Dictionary<string, string>();
        static float lastBtnTime = -1f;
        static bool isShowXX = false;

        void Awake()
        {
            instance = this;
            lastBtnTime = -1f;   // the app starts: no click accepted yet
            UILoginPanel = transform.Find("UILoginPanel").gameObject;
            UIMainPanel = transform.Find("UIMainPanel").gameObject;
            EventMsgMgr.RegisterEvent(MessageDefine.GetValue, GetValueCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.WXLogin, WXLoginCallBack);
        }

        void OnDestroy()
        {
            EventMsgMgr.RemoveEvent(MessageDefine.GetValue, GetValueCallBack);
            EventMsgMgr.RemoveEvent(MessageDefine.WXLogin, WXLoginCallBack);
        }

        /// <summary>
        /// The player's data by field name, "" when unset.
        /// </summary>
        public static string GetUserData(string key)
        {
            return userData.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetUserData(string key, string value)
        {
            userData[key] = value;
        }

        /// <summary>
        /// Every field of the server's user record, as text.
        /// </summary>
        public static void SetUserInfo(JsonData user)
        {
            foreach (string key in user.Keys)
            {
                SetUserData(key, JsonOperation.ToText(user[key]));
            }
        }

        public static void ClearUserData()
        {
            userData.Clear();
        }

        /// <summary>
        /// False when the last accepted click was less than 0.5 s ago.
        /// </summary>
        public static bool SetIsCanBtn()
        {
            if (Math.Abs(Time.time - lastBtnTime) < 0.5f)
            {
                return false;
            }
            lastBtnTime = Time.time;
            return true;
        }

        public static void SetUIID(UILabel label)
        {
            label.text = "ID:" + GetUserData("id");
        }

        /// <summary>
        /// Milliseconds since 1970, as text.
        /// </summary>
        public static string GetTimeStampLong()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        }

        /// <summary>
        /// The ad cool-down the server asked for, in seconds.
        /// </summary>
        public long SetGuangGaoCD()
        {
            string cd = GetUserData("guanggao_jiange_cd_t");
            return string.IsNullOrEmpty(cd) ? 0 : long.Parse(cd);
        }

        /// <summary>
        /// Stamina as text: kept on the phone in the review build, else the server's.
        /// </summary>
        public static string GetTiLi()
        {
            if (AndroidUnity.au.GetIsPut())
            {
                string tiLi = PlayerPrefs.GetString("Game_TiLi");
                return string.IsNullOrEmpty(tiLi) ? "10" : tiLi;
            }
            string shandian = GetUserData("shandian");
            return string.IsNullOrEmpty(shandian) ? "0" : shandian;
        }

        public static void SetTiLiByPoint()
        {
            MainInfoPanel.instance.SetTiLi();
        }

        /// <summary>
        /// Coins in yuan (10000 coins to one yuan), two decimals.
        /// </summary>
        public static string SetCoinUnit(string coins)
        {
            return (double.Parse(coins) / 10000).ToString("0.00");
        }

        public static void SetMainUIRefresh()
        {
            ET.UIMainPanel.instance.SetUIInfoNoBanner();
        }

        /// <summary>
        /// Whether a native ad may be on screen (ShowHideADView).
        /// </summary>
        public static bool canShowXX()
        {
            return isShowXX;
        }

        /// <summary>
        /// Whether a banner may be on screen (BannerAdMng).
        /// </summary>
        public static bool canShowBanner()
        {
            return BannerAdMng.isShowBanner;
        }

        /// <summary>
        /// Shows (a cached native ad, else loads one) or closes the native ad. Unless isXX, the
        /// main screen's AdPanel follows isShow.
        /// </summary>
        public static void ShowHideADView(bool isShow, bool isXX = false)
        {
            isShowXX = isShow;
            if (isShow)
            {
                if (!AdFunctionScript.FeedAdListener.ShowNativeAds())
                {
                    Singeton<AdFunctionScript>.Instance.FunctionDispatch("native_express");
                }
            }
            else
            {
                Singeton<AdFunctionScript>.Instance.CloseNativeAd();
            }
            if (!isXX)
            {
                UIMainPanel.transform.Find("AdPanel").gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// Interstitial: type 1 preloads one; any other type shows a loaded one, or loads one that
        /// shows as soon as it is there.
        /// </summary>
        public static void ShowChaQuanPing(int type)
        {
            AdFunctionScript ad = Singeton<AdFunctionScript>.Instance;
            if (type == 1)
            {
                ad.isInterstitalFullAdShow = false;
                ad.FunctionDispatch("interstitial_full_load");
            }
            else if (AdFunctionScript.interstitialFullAdLoadSuccess && ABUInterstitialFullAd.isReady())
            {
                ad.FunctionDispatch("interstitial_full_show");
            }
            else
            {
                ad.isInterstitalFullAdShow = true;
                ad.FunctionDispatch("interstitial_full_load");
            }
        }

        //获取激励视频的KEY值
        void GetValueCallBack(object[] objs)
        {
            string str = objs[0] as string;
            Debug.Log("GetValueCallBack:" + str);
            string code = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errcode);
            if (int.Parse(code) == 0)
            {
                VideoInfo.key = JsonOperation.GetJsonData(str, "key");
                if (Application.platform == RuntimePlatform.Android)
                {
                    Singeton<AdFunctionScript>.Instance.FunctionDispatch("reward_express_v");
                }
            }
            else if (int.Parse(code) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
            {
                AndroidUnity.au.MonitorRequest(str, serverName);
            }
            else
            {
                Singeton<AdFunctionScript>.Instance.isLoading = 0;
                ToastManager.Instance.ShowToast(JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errmsg));
            }
        }

        //微信登录
        void WXLoginCallBack(object[] objs)
        {
            string str = objs[0] as string;
            Debug.Log("WXLoginCallBack:" + str);
            string code = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errcode);
            if (int.Parse(code) == 0)
            {
                SetUserInfo(JsonOperation.GetJsonDataByKey(str, "user"));
                isLogin = true;
                UILoginPanel.SetActive(false);
                UIMainPanel.SetActive(true);
                SetMainUIRefresh();
            }
            else if (int.Parse(code) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
            {
                AndroidUnity.au.MonitorRequest(str, serverName);
            }
            else
            {
                ToastManager.Instance.ShowToast(JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errmsg));
                UILoginPanel.GetComponent<ET.UILoginPanel>().SetMaskUI(false);
            }
        }
    }
}
