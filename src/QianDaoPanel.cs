/*
 * Runs the daily sign-in screen. Opening it requests the sign list and subscribes the reply
 * handlers. GetSignList caches the server status and picks which of the sign, signed and
 * cannot-sign buttons to show, and GetQianDaoList counts the streak from per-user, per-day
 * PlayerPrefs flags. A click passes the ad cooldown check and starts the video flow rather than
 * signing; the PostSign reply lands in GetPostSignCallBack, which records today's flag, shows the
 * reward panel and asks for a refreshed list. Disabling the panel unsubscribes the handlers and
 * brings the banner ad back.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ByteDance.Union;
using ET;
using UnityEngine;

public class QianDaoPanel : MonoBehaviour
{
    public static QianDaoPanel instance;
    public GameObject qianDaoBtn;
    public GameObject[] items;
    public GameObject panel3;
    public UIButton closeBtn;
    public UIButton closeHongBaoBtn;
    public UIButton shouXiaBtn;
    /// <summary>
    /// sign_status, today and sign_id hold values from the last sign list reply, and OnEnable
    /// clears them on every opening.
    /// </summary>
    public int sign_status;

    void Awake()
    {
        instance = this;
        qianDaoBtn = transform.Find("Panel/QianDaoBtn").gameObject;
        // Twenty day slots are looked up by the names _item1 to _item20 and all start hidden;
        // GetQianDaoList only shows the first seven again.
        items = new GameObject[20];
        closeBtn = transform.Find("Panel/CloseBtn").gameObject.GetComponent<UIButton>();
        closeHongBaoBtn = transform.Find("Panel/Panel3/CloseBtn").gameObject.GetComponent<UIButton>();
        shouXiaBtn = transform.Find("Panel/Panel3/ShouXiaPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
        panel3 = transform.Find("Panel/Panel3").gameObject;
        for (int i = 0; i < 20; i++)
        {
            items[i] = transform.Find("Panel/Group/Scroll View/Grid/_item" + (i + 1).ToString()).gameObject;
            items[i].gameObject.SetActive(false);
        }

        UIEventListener.Get(qianDaoBtn.gameObject).onClick = QianDaoBtnOnClick;
        UIEventListener.Get(closeBtn.gameObject).onClick = CloseBtnOnClick;
        UIEventListener.Get(closeHongBaoBtn.gameObject).onClick = CloseHongBaoBtnOnClick;
        UIEventListener.Get(shouXiaBtn.gameObject).onClick = ShouXiaOnClick;
    }

    /// <summary>
    /// Both the collect button and the close button on the reward panel only hide that panel;
    /// neither closes the sign-in screen.
    /// </summary>
    private void ShouXiaOnClick(GameObject go)
    {
        panel3.SetActive(false);
    }

    void CloseHongBaoBtnOnClick(GameObject go)
    {
        panel3.SetActive(false);

    }

    void CloseBtnOnClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true once the ad cooldown has passed. The cooldown from SetGuangGaoCD is multiplied
    /// by 1000 to match the timestamp units, added to VideoInfo.show_etime_point and subtracted
    /// from now. Example: cooldown 30, last show at 1,000,000 and now 1,020,000 give t = -10,000,
    /// so the toast asks for 10 more seconds and false is returned.
    /// </summary>
    public bool CheckCD()
    {
        long guanggao_jiange_cd = GlobalOperate.instance.SetGuangGaoCD();
        // GetTimeStampLong returns a string that must parse as a long, or this throws.
        long timeStampLongT1 = long.Parse(GlobalOperate.GetTimeStampLong());


        long t = timeStampLongT1 - (VideoInfo.show_etime_point + guanggao_jiange_cd * 1000);

        // A t of exactly zero still counts as cooling down.
        if (t > 0)
        {

        }
        else
        {
            // Dividing by 1000f truncates toward zero, so less than a second left gives 0, which
            // is raised to 1 so the toast never says 0 seconds.
            int left = (int)(t / 1000f);
            left = Mathf.Abs(left);
            if (left == 0)
            {
                left = 1;
            }
            ToastManager.Instance.ShowToast("广告冷却中，请" + left + "秒后尝试");
            return false;
        }
        return true;
    }

    /// <summary>
    /// GlobalOperate.SetIsCanBtn and the cooldown check must both pass before anything is sent.
    /// </summary>
    void QianDaoBtnOnClick(GameObject go)
    {

        if (!GlobalOperate.SetIsCanBtn())
        {
            return;
        }
        if (!CheckCD())
        {
            return;
        }


        AndroidUnity.au.RequestServer("uploadLog", "", "log=前端点击了签到", true);
        // Tags the coming video with point 4. Without a video key, getValue is fetched first;
        // otherwise the video count check starts at once. The click posts no sign-in itself; the
        // result is handled in GetPostSignCallBack.
        VideoInfo.SetVideoPoint(4);
        if (string.IsNullOrEmpty(VideoInfo.key))
        {
            AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue, "", true);
        }
        else
        {
            TanCuanPanel.tanCuanScript.RequestGetCheckVideoCount();
        }
    }

    /// <summary>
    /// Writes "+" and the amount into the reward panel and shows it. It then requests getSignList
    /// under the refresh message, which comes back through GetSignListRefreshCallBack and redraws
    /// the streak.
    /// </summary>
    public  void SetQianDaoHongBaoOnCallBack(string js,string hongBao)
    {
        panel3.transform.Find("Label").GetComponent<UILabel>().text = "+"+ hongBao;
        GlobalOperate.SetUIID( panel3.transform.Find("PlayerID").GetComponent<UILabel>());
        panel3.gameObject.SetActive(true);
        // Only a reply that carries a user object updates the stored profile and the main UI.
        JsonData user = JsonOperation.GetJsonDataByKey(js, "user");
        
        if (user != null)
        {
            GlobalOperate.SetUserInfo(user);
            GlobalOperate.SetMainUIRefresh();
        }
        AndroidUnity.au.RequestServer("getSignList", MessageDefine.GetSignListRefresh, "", true);
    }
    public string today = "";
    public string sign_id = "";
    /// <summary>
    /// On every opening this clears the cached state, requests the list and subscribes the three
    /// handlers that OnDisable removes. It also hides the reward panel, swaps the banner for the ad
    /// view and may schedule an interstitial.
    /// </summary>
    private void OnEnable()
    {
        sign_status = 0;
        today = "";
        sign_id = "";
        AndroidUnity.au.RequestServer("uploadLog", "", "log=打开签到界面", true);
        AndroidUnity.au.RequestServer("getSignList", MessageDefine.GetSignList, "", true);
        EventMsgMgr.RegisterEvent(MessageDefine.GetSignList, GetSignListCallBack);
        EventMsgMgr.RegisterEvent(MessageDefine.PostSign, GetPostSignCallBack);
        EventMsgMgr.RegisterEvent(MessageDefine.GetSignListRefresh, GetSignListRefreshCallBack);
        panel3.gameObject.SetActive(false);
        GlobalOperate.SetUIID(transform.Find("Panel/PlayerID").GetComponent<UILabel>());
        BannerAdMng.CloseBanner();
        GlobalOperate.ShowHideADView(true);
        Debug.Log(" BannerAdMng.CloseBanner()   011");
        SetShowAdByRate();
    }
    void GetSignListRefreshCallBack(params object[] objs)
    {
        GetSignList(objs, true);
    }

    /// <summary>
    /// Turns a failed reply into feedback. A time other than "-1" is saved as guanggao_jiange_cd_t
    /// and parsed as the ban length for ShowPanel1; int.Parse throws if it isn't numeric. A popup
    /// of "-1" only toasts errmsg; any other popup goes to SetTanCuanByError, and the toast is the
    /// fallback when it isn't one of the three known kinds.
    /// </summary>
    public void SetMessageError(string js)
    {
        Debug.Log("SetMessageError处理前:" + js.ToString());
        int t = 0;
        string time = JsonOperation.GetJsonData(js, "time");

        if (time != "-1")
        {
            GlobalOperate.SetUserData("guanggao_jiange_cd_t", time);
            t = int.Parse(time);
        }
        string errmsg = JsonOperation.GetJsonData(js, "errmsg");
        string popup = JsonOperation.GetJsonData(js, "popup");
        if (popup == "-1")
        {
            if (!string.IsNullOrEmpty(errmsg))
            {
                ToastManager.Instance.ShowToast(errmsg);
            }
        }
        else
        {
            if (!SetTanCuanByError(popup, t))
            {
                if (!string.IsNullOrEmpty(errmsg))
                {
                    ToastManager.Instance.ShowToast(errmsg);
                }
            }
        }

        Debug.Log("SetMessageError处理后:" + popup);
    }

    /// <summary>
    /// Returns whether popup named one of the three ThreeLevelPanel dialogs; t is used only by the
    /// ban panel.
    /// </summary>
    public bool SetTanCuanByError(string popup, int t = 0)
    {
        switch (popup)
        {
            case "skip_video"://跳过
                ThreeLevelPanel.instance.ShowPanel2();
                return true;
            case "ban_video"://封禁
                ThreeLevelPanel.instance.ShowPanel1(t);
                return true;
            case "warning_video"://警告
                ThreeLevelPanel.instance.ShowPanel3();
                return true;
            default:
                return false;
        }
    }
    void GetSignListCallBack(params object[] objs)
    {
        GetSignList(objs, false);
    }

    /// <summary>
    /// Shared by the first load and the refresh, and objs[0] must be the reply JSON string.
    /// sign.sign_status and sign.sign_id must be integers or int.Parse throws; the data array is
    /// only logged.
    /// </summary>
    void GetSignList(object[] objs, bool isRefresh)
    {
        string js = objs[0] as string;
        Debug.Log("GetSignListCallBack：" + js);
        DateTime dt = GetNetDateTime();
        string sign_status = JsonOperation.GetJsonDataForKeyByKey(js, "sign", "sign_status");
        string sign_id = JsonOperation.GetJsonDataForKeyByKey(js, "sign", "sign_id");
        var sign_status1 = JsonOperation.GetJsonDataForArray(js, "data", "id", "status", "time");
        for (int i = 0; i < sign_status1.Count; i++)
        {
            Debug.Log("GetSignListCallBack:" + sign_status1[i]["id"] + "__" + sign_status1[i]["status"] + "__" + sign_status1[i]["time"]);
        }
        int sign_status1int = int.Parse(sign_status);
        int sign_idint = int.Parse(sign_id);

        // Builds today as year, zero-padded month and day, the same form as ToString("yyyyMMdd")
        // used in the PlayerPrefs keys.
        string todayText = dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0');
        this.sign_status = sign_status1int;
        today = todayText;
        this.sign_id = sign_id;
        Debug.Log(todayText);
        CultureInfo provider = new CultureInfo("zh-CN", true);
        Debug.Log(todayText);

        // Round-tripping through ParseExact gives today at midnight, the date that GetQianDaoList
        // steps back from.
        DateTime time = DateTime.ParseExact(todayText, "yyyyMMdd", CultureInfo.CurrentCulture);
        Debug.Log(time.ToString());

        // Status 0 hides the sign button, and the local flag for today then decides between the
        // signed and cannot-sign buttons. Any other status shows the sign button alone.
        if (int.Parse(sign_status) == 0)
        {
            qianDaoBtn.gameObject.SetActive(false);
            if (PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QianDao_" + dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0')) > 0)
            {
                transform.Find("Panel/YiQianDaoBtn").GetComponent<UIButton>().gameObject.SetActive(true);
                transform.Find("Panel/BuKeQianDaoBtn").GetComponent<UIButton>().gameObject.SetActive(false);
            }
            else
            {
                transform.Find("Panel/YiQianDaoBtn").GetComponent<UIButton>().gameObject.SetActive(false);
                transform.Find("Panel/BuKeQianDaoBtn").GetComponent<UIButton>().gameObject.SetActive(true);
            }
        }
        else
        {
            qianDaoBtn.gameObject.SetActive(true);
            transform.Find("Panel/YiQianDaoBtn").GetComponent<UIButton>().gameObject.SetActive(false);
            transform.Find("Panel/BuKeQianDaoBtn").GetComponent<UIButton>().gameObject.SetActive(false);
        }
        GetQianDaoList(time, int.Parse(sign_status), isRefresh);
    }



    /// <summary>
    /// Branches on errcode: 0 means signed, 60001 is passed to MonitorRequest, and anything else
    /// resets the video state and reports the error. errcode must be numeric or int.Parse throws.
    /// </summary>
    void GetPostSignCallBack(params object[] objs)
    {

        string js = objs[0] as string;
        Debug.Log(js);
        Debug.Log("GetPostSignCallBack:" + js.ToString());
        string errcode = JsonOperation.GetJsonData(js, "errcode");
        Debug.Log(errcode);
        if (int.Parse(errcode) == 0)
        {
            VideoInfo.SetClear();
            Debug.Log("签到成功，获取视频红包成功!");
            AndroidUnity.au.RequestServer("uploadLog", "", "log=签到成功，看完视频后发起签到且成功", true);
            DateTime dt = GetNetDateTime();
            // Marks today as signed under user id + "_QianDao_" + yyyyMMdd, the key that
            // GetSignList and GetQianDaoList read back.
            PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_QianDao_" + dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0'), 1);
            AdFunctionScript.Instance.isLoading = 1;
            AndroidUnity.au.RequestServer("getValue", ET.MessageDefine.GetValue, "", true);
            string hongbao = JsonOperation.GetJsonData(js, "hongbao");
            // A missing amount is shown as 0.
            if (string.IsNullOrEmpty(hongbao))
            {
                hongbao = "0";
            }
            string popWithdrawal = JsonOperation.GetJsonData(js, "pop_withdrawal");

            Debug.Log("获取视频红包成功!" + popWithdrawal);
            // When pop_withdrawal parses as true, the withdrawal popup appears only while the
            // stored key is empty, and that key is then set to "1". A value that bool.Parse
            // rejects is logged and skipped.
            if (popWithdrawal != "-1")
            {
                try
                {
                    if (bool.Parse(popWithdrawal))
                    {
                        if (string.IsNullOrEmpty(PlayerPrefs.GetString(GlobalOperate.GetUserData("id_" + AndroidUnity.au.GetChanl()))))
                        {
                            PlayerPrefs.SetString(GlobalOperate.GetUserData("id_" + AndroidUnity.au.GetChanl()), "1");
                            TanCuanPanel.tanCuanScript.SetTanCuan6();
                        }
                    }
                    
                }
                catch (Exception)
                {
                    Debug.Log("转换出错!" + popWithdrawal);
                }
            }
            // Today's flag is already saved here, so the list refresh requested by the reward
            // panel counts today.
            SetQianDaoHongBaoOnCallBack(js, hongbao);
            Debug.Log("获取视频红包成功!" + hongbao);
            JsonData user = JsonOperation.GetJsonDataByKey(js, "user");

            
            EventMsgMgr.SendEvent(MessageDefine.SetHongBao, hongbao);
            if (user != null)
            {
                GlobalOperate.SetUserInfo(user);
                GlobalOperate.SetMainUIRefresh();
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=签到界面领取奖励"+hongbao, true);
        }
        else    if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
        {
            AndroidUnity.au.MonitorRequest(js, GlobalOperate.serverName);
        }

        else
        {
            // A failure resets the video state and refetches getValue like the success path does,
            // and only then shows the error.
            VideoInfo.SetClear();
            AdFunctionScript.Instance.isLoading = 1;
            AndroidUnity.au.RequestServer("getValue", ET.MessageDefine.GetValue, "", true);
            SetMessageError(js);
        }
    }
    /// <summary>
    /// Unsubscribes the three handlers that OnEnable added and shows the banner again.
    /// </summary>
    private void OnDisable()
    {
        AndroidUnity.au.RequestServer("uploadLog", "", "log=关闭签到界面" , true);
        EventMsgMgr.RemoveEvent(MessageDefine.PostSign, GetPostSignCallBack);
        EventMsgMgr.RemoveEvent(MessageDefine.GetSignList, GetSignListCallBack);
        EventMsgMgr.RemoveEvent(MessageDefine.GetSignListRefresh, GetSignListRefreshCallBack);
        BannerAdMng.ShowBanner();
        GlobalOperate.ShowHideADView(false);
    }
    void Start()
    {
        Debug.Log("时间：" + GetQianDaoTime());
    }

    void Update()
    {

    }

    /// <summary>
    /// When today's _QianDaoLingJiang flag is set, deletes the daily sign flags for today and the
    /// six days before, so the next streak count starts from zero. The LingJiang flag itself is
    /// left in place.
    /// </summary>
    public static void LingQuDeleteQianDao()
    {

        DateTime dt = GetNetDateTime();
        string today = dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0');
        Debug.Log(today);
        DateTime dtt = DateTime.ParseExact(today, "yyyyMMdd", CultureInfo.CurrentCulture);
        if (PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QianDao_" + dtt.ToString("yyyyMMdd") + "_QianDaoLingJiang") > 0)
        {
            PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_QianDao_" + dtt.AddDays(0).ToString("yyyyMMdd"));
            PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_QianDao_" + dtt.AddDays(-1).ToString("yyyyMMdd"));
            PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_QianDao_" + dtt.AddDays(-2).ToString("yyyyMMdd"));
            PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_QianDao_" + dtt.AddDays(-3).ToString("yyyyMMdd"));
            PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_QianDao_" + dtt.AddDays(-4).ToString("yyyyMMdd"));
            PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_QianDao_" + dtt.AddDays(-5).ToString("yyyyMMdd"));
            PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_QianDao_" + dtt.AddDays(-6).ToString("yyyyMMdd"));
        }

    }
    /// <summary>
    /// Counts the streak shown as count/7. A set LingJiang flag for today forces 7. Otherwise
    /// earlier days are counted back from yesterday, stopping at the first unset flag or after six
    /// days. Today adds one only when sign_status is 0 and today's flag is set. Example: status 0,
    /// with flags on today, yesterday and two days ago but not three days ago, gives count = 1 + 2
    /// = 3.
    /// </summary>
    public void GetQianDaoList(DateTime today, int sign_status, bool isRefresh)
    {

        int lingJiangCount = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QianDao_" + today.ToString("yyyyMMdd") + "_QianDaoLingJiang");
        int count = 0;
        if (lingJiangCount == 0)
        {
            int i = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QianDao_" + today.ToString("yyyyMMdd"));
            if (sign_status == 0 && i > 0)
            {
                count++;
                for (int z = -1; z >= -6; z--)
                {
                    int t = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QianDao_" + today.AddDays(z).ToString("yyyyMMdd"));
                    if (t == 0)
                    {
                        break;
                    }
                    count++;
                }
            }
            else
            {
                for (int z = -1; z >= -6; z--)
                {
                    int t = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QianDao_" + today.AddDays(z).ToString("yyyyMMdd"));
                    if (t == 0)
                    {
                        break;
                    }
                    count++;
                }
            }
        }
        else
        {
            count = 7;
        }
        
            

        AndroidUnity.au.RequestServer("uploadLog", "", "log=展示历史连续签到天数：" + count.ToString(), true);

        // Slots below count get the done sprite and the rest of the first seven show without it.
        // Slots 8 to 20 are not touched, so they keep the hidden state from Awake.
        for (int i = 0; i < items.Length; i++)
        {
            if (i < count)
            {
                items[i].transform.Find("Sprite1").gameObject.SetActive(true);
                items[i].transform.Find("Label1").GetComponent<UILabel>().text = "第" + (i + 1).ToString() + "天";
                items[i].gameObject.SetActive(true);
            }
            else if (i >= count && i < 7)
            {
                items[i].transform.Find("Sprite1").gameObject.SetActive(false);
                items[i].transform.Find("Label1").GetComponent<UILabel>().text = "第" + (i + 1).ToString() + "天";
                items[i].gameObject.SetActive(true);
            }
        }

        transform.Find("Panel/Label").GetComponent<UILabel>().text = count.ToString() + "/7";
    }

    public static string GetQianDaoTime()
    {
        DateTime dt = GetNetDateTime();
        return dt.ToString("yyyyMMdd");
    }
    /// <summary>
    /// Uses the device's local clock, so all day keys follow the phone's date and time zone.
    /// </summary>
    public static DateTime GetNetDateTime()
    {
        return System.DateTime.Now;
    }
    /// <summary>
    /// Starts the delayed interstitial when a draw from 1 to 99 exceeds videoInsertRate, where an
    /// empty rate counts as 0. Example: a rate of 30 shows it for draws from 31 to 99, 69 of 99 draws.
    /// A rate of 0 always shows it, and 99 or more never does.
    /// </summary>
    public void SetShowAdByRate()
    {
        string rate = GlobalOperate.GetUserData("videoInsertRate");
        if (string.IsNullOrEmpty(rate))
        {
            rate = "0";
        }
        int r = int.Parse(rate);
        int randomNum = UnityEngine.Random.Range(1, 100);
        Debug.Log("SetShowAdByRate：设定概率为" + rate + "实际获取的概率为：" + randomNum.ToString());
        if (randomNum > r)
        {
            StartCoroutine(ShowAd());
        }

    }
    /// <summary>
    /// Waits videoInsertTime seconds, or 1 when that is empty, and then shows the sign-in
    /// interstitial; float.Parse throws on a non-numeric value.
    /// </summary>
    IEnumerator ShowAd()
    {
        string time = GlobalOperate.GetUserData("videoInsertTime");
        if (string.IsNullOrEmpty(time))
        {
            time = "1";
        }
        Debug.Log("SetShowAdByRate：rate" + time);
        float delay = float.Parse(time);
        yield return new WaitForSeconds(delay);
        Debug.Log("SetShowAdByRate：rate--->" + time);
        GlobalOperate.ShowChaQuanPing((int)CHAQUANPINGAD.QIANDAO);
        Debug.Log("SetShowAdByRate：rate--->" + time);
    }

}
