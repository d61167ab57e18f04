/*
 * Runs the lucky-wheel screen, keeping per-user, per-day counters in PlayerPrefs keyed by user id
 * and the network date as yyyyMMdd. These decide whether the player must exchange stamina or may
 * spin. OnEnable refreshes the counters, wires the NGUI buttons and subscribes to two server-reply
 * events, which OnDisable removes. An exchange reply sets the day's exchange flag; each spin
 * raises the count and tweens the wheel to a stop before opening the reward popup. The popup's
 * claim button passes cooldown checks into the video flow, whose reply fills in the cash amount or
 * routes errors to toasts or warning panels.
 */
using System;
using UnityEngine;
using System.Collections;
using DG.Tweening;

using LitJson;
using ByteDance.Union;
using ET;
using System.Globalization;
using System.Collections.Generic;

public class XingYunPanel : MonoBehaviour
{

    /// <summary>
    /// Any values set in the Inspector are replaced in Awake by lookups along the child hierarchy.
    /// </summary>
    public UIButton closeBtn;
    public UIButton startBtn;
    public UIButton duiHuanBtn;
    public UILabel cishuLabel;
    public RotateCtrl spriteCenter;
    public GameObject panel3;
    public UIButton closeHongBaoBtn;
    public GameObject lingQuPanel;
    public GameObject shouXiaPanel;

    public UIButton lingQuBtn;
    public UIButton shouXiaBtn;

    /// <summary>
    /// Every lookup is by hierarchy path, so a renamed or moved child object makes Find return null
    /// and the chained call throws; Awake runs before OnEnable, which relies on all of these
    /// references.
    /// </summary>
    private void Awake()
    {
        closeBtn = transform.Find("Panel/CloseBtn").gameObject.GetComponent<UIButton>();
        closeHongBaoBtn = transform.Find("Panel/Panel3/CloseBtn").gameObject.GetComponent<UIButton>();
        startBtn = transform.Find("Panel/StartBtn").gameObject.GetComponent<UIButton>();
        duiHuanBtn = transform.Find("Panel/DuiHuanBtn").gameObject.GetComponent<UIButton>();
        cishuLabel = transform.Find("Panel/Label").gameObject.GetComponent<UILabel>();
        spriteCenter = transform.Find("Panel/SpriteCenter").gameObject.GetComponent<RotateCtrl>();
        lingQuPanel = transform.Find("Panel/Panel3/LingQuPanel").gameObject;
        lingQuBtn = transform.Find("Panel/Panel3/LingQuPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
        shouXiaPanel = transform.Find("Panel/Panel3/ShouXiaPanel").gameObject;
        shouXiaBtn = transform.Find("Panel/Panel3/ShouXiaPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
       
        panel3 = transform.Find("Panel/Panel3").gameObject;
    }

    /// <summary>
    /// Only runs its deletions when today's _XingYunLingJiang counter is positive, and then removes
    /// the bare date keys with no suffix for today and the two previous days; the suffixed spin,
    /// exchange and claim counters are not touched.
    /// </summary>
    public static void LingQuDeleteXingYun()
    {
        DateTime netDate = QianDaoPanel.GetNetDateTime();
        int year = netDate.Year;
        string yearText = year.ToString();
        int month = netDate.Month;
        string monthText = month.ToString().PadLeft(2, '0');
        int day = netDate.Day;
        string dayText = day.ToString().PadLeft(2, '0');

        string todayText = yearText + monthText + dayText;
        Debug.Log(todayText);
        // Rebuilding the date from zero-padded parts and parsing it back drops the time of day, so
        // month 3, day 5 pads to "03" and "05" and the key always uses midnight of the network
        // date.
        DateTime today = System.DateTime.ParseExact(todayText, "yyyyMMdd", CultureInfo.CurrentCulture);
        
        //获取领奖更新
        int lingJiangCount = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.ToString("yyyyMMdd") + "_XingYunLingJiang");

        if (lingJiangCount>0)
        {
            //删除的数据
            PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.AddDays(0).ToString("yyyyMMdd"));
            // AddDays crosses month and year boundaries, so the day before the 1st resolves to the
            // previous month's last day in the key.
            PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.AddDays(-1).ToString("yyyyMMdd"));
            PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.AddDays(-2).ToString("yyyyMMdd"));
        }
        
    }


    //统计数据到今天
    public void XingYunCountToDay()
    { 
        // Hides the reward popup, then picks buttons and label from today's counters. The exchange
        // flag is checked first: with no exchange today only the exchange button shows, whatever
        // the spin count says.
        panel3.gameObject.SetActive(false);
        DateTime netDate = QianDaoPanel.GetNetDateTime();
        int year = netDate.Year;
        string yearText = year.ToString();
        int month = netDate.Month;
        string monthText = month.ToString().PadLeft(2, '0');
        int day = netDate.Day;
        string dayText = day.ToString().PadLeft(2, '0');

        string todayText = yearText + monthText + dayText;
        Debug.Log(todayText);
        DateTime today = System.DateTime.ParseExact(todayText, "yyyyMMdd", CultureInfo.CurrentCulture);
        //获取抽奖次数
        int ciShuCount = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.ToString("yyyyMMdd") + "_XingYunCiShu");
        //获取兑换次数
        int duiHuanCount = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.ToString("yyyyMMdd") + "_XingYunDuiHuan");
        //获取领奖更新

        int lingJiangCount = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.ToString("yyyyMMdd") + "_XingYunLingJiang");


        
        if (duiHuanCount<=0)
        {
            startBtn.gameObject.SetActive(false);
            duiHuanBtn.gameObject.SetActive(true);
            cishuLabel.text = "您没有抽奖次数，可消耗1体力兑换10抽奖次数";
            cishuLabel.gameObject.SetActive(true);
            return;
        }
        
        // A count of 10 or more shows zero remaining but leaves the start button visible, because
        // StartBtnOnClick is what refuses the spin; e.g. a count of 3 shows 7 remaining.
        if (ciShuCount >= 10)
        {
            startBtn.gameObject.SetActive(true);
            duiHuanBtn.gameObject.SetActive(false);

            cishuLabel.text = "剩余抽奖次数：0";
            cishuLabel.gameObject.SetActive(true);
            return;
        }
        else
        {
            startBtn.gameObject.SetActive(true);
            duiHuanBtn.gameObject.SetActive(false);
            cishuLabel.text = "剩余抽奖次数：" + (10 - ciShuCount).ToString();
            cishuLabel.gameObject.SetActive(true);
            return;
        }
    }

    /// <summary>
    /// Runs on every activation, so the counters are re-read for the current network date each time
    /// the panel opens. Click handlers are assigned with =, so repeated activations replace them
    /// rather than stacking them.
    /// </summary>
    private void OnEnable()
    {
        XingYunCountToDay();
        UIEventListener.Get(closeBtn.gameObject).onClick = CloseBtnOnClick;
        UIEventListener.Get(startBtn.gameObject).onClick = StartBtnOnClick;
        UIEventListener.Get(duiHuanBtn.gameObject).onClick = DuiHuanBtnOnClick;
        
        EventMsgMgr.RegisterEvent(MessageDefine.ClearanceDuiHuan, ClearanceCallBack);
        EventMsgMgr.RegisterEvent(MessageDefine.GiveWeathRedPacketByXingYun, XingYunCallBack);

        UIEventListener.Get(lingQuBtn.gameObject).onClick = LingQuBtnOnClick;
        UIEventListener.Get(shouXiaBtn.gameObject).onClick = ShouXiaBtnOnClick;

        UIEventListener.Get(closeHongBaoBtn.gameObject).onClick = CloseHongBaoBtnOnClick;


        //关闭横幅
        BannerAdMng.CloseBanner();
        //显示插屏
        GlobalOperate.ShowHideADView(true, true);

        SetShowAdByRate();
    }
    
    /// <summary>
    /// Treats videoInsertRate as a percent chance of not showing the ad. A missing rate becomes 0,
    /// and a non-numeric rate makes int.Parse throw.
    /// </summary>
    public void SetShowAdByRate()
    {
        string rate = GlobalOperate.GetUserData("videoInsertRate");
        if (string.IsNullOrEmpty(rate))
        {
            rate = "0";
        }

        int r = int.Parse(rate);
        // The integer overload of Random.Range excludes the upper bound, so rolls run from 1 to
        // 99. With rate 30, rolls of 31 to 99 show the ad, which is 69 of 99 cases; a rate of 0
        // always shows it and 99 or more never does.
        int randomNum = UnityEngine.Random.Range(1, 100);
        Debug.Log("SetShowAdByRate：设定概率为" + rate+"实际获取的概率为："+ randomNum);
        if (randomNum>r)
        {
            StartCoroutine(ShowAd());
        }
    }

    /// <summary>
    /// Waits videoInsertTime seconds, parsed as a float and 1 by default, before calling
    /// ShowChaQuanPing(0); the coroutine stops if this GameObject is deactivated during the wait.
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
        GlobalOperate.ShowChaQuanPing(0);
        Debug.Log("SetShowAdByRate：rate--->" + time);

    }


    /// <summary>
    /// Handles the server reply to a reward claim. errcode 0 clears the video state, requests
    /// getValue, may show a one-time popup and shows the amount. 60001 only forwards the message to
    /// MonitorRequest. Any other code resets the same loading state and reports the error. A
    /// non-numeric errcode makes int.Parse throw.
    /// </summary>
    void XingYunCallBack(params object[] objs)
    {
        string msg = (objs[0]) as string;
        Debug.Log(msg);
        Debug.Log("GiveWeathRedPacketCallBack:" + msg);
        string code = JsonOperation.GetJsonData(msg, "errcode");
        Debug.Log(code);
        if (int.Parse(code) == 0)
        {
            VideoInfo.SetClear();
            Debug.Log("获取视频红包成功!");
            PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_XingYun_" + QianDaoPanel.GetNetDateTime().ToString("yyyyMMdd"), 1);
            AdFunctionScript.Instance.isLoading = 1;
            ET.AndroidUnity.au.RequestServer("getValue", ET.MessageDefine.GetValue);
            string hongBao = JsonOperation.GetJsonData(msg, "hongbao");
            if (string.IsNullOrEmpty(hongBao))
            {
                hongBao = "0";
            }
            string popup = JsonOperation.GetJsonData(msg, "pop_withdrawal");
            Debug.Log("获取视频红包成功!"+ popup);
            // A pop_withdrawal of "-1" is skipped; any other value must parse as a bool, and a
            // failed parse is caught and only logged.
            if (popup != "-1")
            {
                try
                {
                    // The PlayerPrefs key is the stored user value for "id_" plus the channel, and
                    // writing "1" there means the withdrawal popup shows at most once for that
                    // key.
                    if (bool.Parse(popup) && string.IsNullOrEmpty(PlayerPrefs.GetString(GlobalOperate.GetUserData("id_" + ET.AndroidUnity.au.GetChanl()))))
                    {
                        PlayerPrefs.SetString(GlobalOperate.GetUserData("id_" + ET.AndroidUnity.au.GetChanl()), "1");
                        TanCuanPanel.tanCuanScript.SetTanCuan6();
                    }
                }
                catch (Exception)
                {
                    Debug.Log("转换出错!"+popup);
                }
            }

            // The popup is switched into its received state before SetHongBao is broadcast; an
            // empty hongbao is shown as +0.
            this.SetHongBaoOnCallBack(msg, hongBao);
            Debug.Log("获取视频红包成功!" + hongBao);
            JsonData user = JsonOperation.GetJsonDataByKey(msg, "user");
            EventMsgMgr.SendEvent(MessageDefine.SetHongBao, hongBao);
            if (user != null)
            {
                GlobalOperate.SetUserInfo(user);
                GlobalOperate.SetMainUIRefresh();
            }
        }
        else if (int.Parse(code) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
        {
            ET.AndroidUnity.au.MonitorRequest(msg, GlobalOperate.serverName);
            return;
        }
        else
        {
            VideoInfo.SetClear();
            AdFunctionScript.Instance.isLoading = 1;
            ET.AndroidUnity.au.RequestServer("getValue", ET.MessageDefine.GetValue);
            //错误处理
            SetMessageError(msg);
        }
    }

    /// <summary>
    /// Shows the +amount label, hides the claim panel and shows the accept panel before
    /// activating the popup, then applies the reply's user object when one is present.
    /// </summary>
    public void SetHongBaoOnCallBack(string js,string hongBao)
    {
        panel3.transform.Find("Label").GetComponent<UILabel>().text = "+" + hongBao;
        panel3.transform.Find("Label").gameObject.SetActive(true);
        lingQuPanel.gameObject.SetActive(false);
        shouXiaPanel.gameObject.SetActive(true);
        GlobalOperate.SetUIID(panel3.transform.Find("PlayerID").GetComponent<UILabel>());
        panel3.gameObject.SetActive(true);
        JsonData user = JsonOperation.GetJsonDataByKey(js, "user");
        if (user != null)
        {
            GlobalOperate.SetUserInfo(user);
            GlobalOperate.SetMainUIRefresh();
        }
    }

    /// <summary>
    /// Any "time" other than "-1" is stored as guanggao_jiange_cd_t and parsed for the ban panel. A
    /// toast appears only when popup is "-1" or names no known panel; e.g. popup "ban_video" with
    /// time 30 opens ShowPanel1(30) and shows no toast.
    /// </summary>
    public void SetMessageError(string js)
    {
        Debug.Log("SetMessageError处理前:" + js);
        int cdT = 0;
        string t = JsonOperation.GetJsonData(js, "time");
        if (t != "-1")
        {
            GlobalOperate.SetUserData("guanggao_jiange_cd_t", t);
            cdT = int.Parse(t);
        }

        string errorMsg = JsonOperation.GetJsonData(js, "errmsg");
        string popup = JsonOperation.GetJsonData(js, "popup");
        if (popup == "-1")
        {
            if (!string.IsNullOrEmpty(errorMsg))
            {
                ToastManager.Instance.ShowToast(errorMsg);
            }
        }
        else
        {
            if (!SetTanCuanByError(popup, cdT))
            {
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    ToastManager.Instance.ShowToast(errorMsg);
                }
            }
        }
        Debug.Log("SetMessageError处理后:" + popup);
    }

    /// <summary>
    /// Maps the three known popup codes to ThreeLevelPanel views and returns true; any other value
    /// returns false so the caller falls back to a toast. t only reaches the ban_video case.
    /// </summary>
    public bool SetTanCuanByError(string popup, int t = 0)
    {
        switch (popup)
        {
            case "skip_video":
                ThreeLevelPanel.instance.ShowPanel2();
                return true;
            case "ban_video":
                ThreeLevelPanel.instance.ShowPanel1(t);
                return true;
            case "warning_video":
                ThreeLevelPanel.instance.ShowPanel3();
                return true;
            default:
                break;
        }
        return false;
    }

    void CloseHongBaoBtnOnClick(GameObject go)
    {
        panel3.gameObject.SetActive(false);
    }

    void ShouXiaBtnOnClick(GameObject go)
    {
        panel3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Compares the current timestamp with the last ad end point plus the cooldown times 1000.
    /// </summary>
    public bool CheckCD()
    {
         
        long cdTime = GlobalOperate.instance.SetGuangGaoCD();
        long dqLongTime = long.Parse(GlobalOperate.GetTimeStampLong());
        // e.g. end point 1,000,000, cooldown 30 and now 1,020,000 give -10,000, so the toast says
        // 10 seconds and the method returns false. A gap under a second truncates to 0 and is
        // shown as 1; a difference of exactly zero still counts as cooling down.
        long cdCha = dqLongTime - (VideoInfo.show_etime_point + cdTime * 1000);
        if (cdCha > 0)
        {
            return true;
        }
        else
        {
            int cdInt = (int)(cdCha / 1000f);
            cdInt = Mathf.Abs(cdInt);
            if (cdInt == 0)
            {
                cdInt = 1;
            }

            ByteDance.Union.ToastManager.Instance.ShowToast("广告冷却中，请" + cdInt + "秒后尝试");
            return false;
        }
    }

    /// <summary>
    /// The gates run in order: first the button throttle, then the cooldown, and only then the log
    /// upload and video point 5. Without a video key it requests getValue; otherwise it goes
    /// straight to the video count check.
    /// </summary>
    void LingQuBtnOnClick(GameObject go)
    {
        if (!GlobalOperate.SetIsCanBtn())
        {
            return;
        }
        if (!CheckCD())
        {
            return;
        }
        ET.AndroidUnity.au.RequestServer("uploadLog", "", "log="+"前端点击了幸运转盘红包的领取");

        VideoInfo.SetVideoPoint(5);
        if (String.IsNullOrEmpty(VideoInfo.key))
        {
            ET.AndroidUnity.au.RequestServer("getValue", ET.MessageDefine.GetValue);
        }
        else
        {
            TanCuanPanel.tanCuanScript.RequestGetCheckVideoCount();
        }
    }


    /// <summary>
    /// On success, setting today's _XingYunDuiHuan flag to 1 unlocks spinning, and
    /// XingYunCountToDay refreshes the buttons. The flag is set rather than added to and the spin
    /// counter is not reset, so a later exchange on the same day leaves the remaining spins
    /// unchanged.
    /// </summary>
    void ClearanceCallBack(params object[] objs)
    {
        string message = (objs[0]) as string;
        Debug.Log(message);
        Debug.Log("ClearanceCallBack:" + message);
        string errcode = JsonOperation.GetJsonData(message, "errcode");
        Debug.Log(errcode);
        if (int.Parse(errcode) == 0)
        {
            JsonData user = JsonOperation.GetJsonDataByKey(message, "user");
            if (user != null)
            {
                GlobalOperate.SetUserInfo(user);
            }

            ByteDance.Union.ToastManager.Instance.ShowToast("兑换成功，获得10次抽奖次数");
            DateTime netDate = QianDaoPanel.GetNetDateTime();
            int year = netDate.Year;
            string yearText = year.ToString();
            int month = netDate.Month;
            string monthText = month.ToString().PadLeft(2, '0');
            int day = netDate.Day;
            string dayText = day.ToString().PadLeft(2, '0');

            string todayText = yearText + monthText + dayText;
            Debug.Log(todayText);
            DateTime today = System.DateTime.ParseExact(todayText, "yyyyMMdd", CultureInfo.CurrentCulture);
            PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.ToString("yyyyMMdd") + "_XingYunDuiHuan", 1);
            //更新UI
            XingYunCountToDay();
        }
        else if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
        {
            ET.AndroidUnity.au.MonitorRequest(message, GlobalOperate.serverName);
            return;
        }
        else
        {
            string errorMsg = JsonOperation.GetJsonData(message, "errmsg");
            ToastManager.Instance.ShowToast(errorMsg);
        }
    }

    /// <summary>
    /// Checks local stamina first; zero or less opens a panel instead of contacting the server. The
    /// clearance request is tagged ClearanceDuiHuan, the event that OnEnable subscribed
    /// ClearanceCallBack to.
    /// </summary>
    void DuiHuanBtnOnClick(GameObject go)
    {
        int a = int.Parse(GlobalOperate.GetTiLi());
        if (a <= 0)
        {
            TanCuanPanel.tanCuanScript.ShowPanelByLingQu4();
            return;
        }
        ET.AndroidUnity.au.RequestServer("clearance", ET.MessageDefine.ClearanceDuiHuan, "rem=1");
    }

    /// <summary>
    /// Re-checks the same counters as XingYunCountToDay, because the start button stays visible at
    /// 10 spins. The spin is written to PlayerPrefs before the wheel starts turning.
    /// </summary>
    void StartBtnOnClick(GameObject go)
    {
        DateTime netDate = QianDaoPanel.GetNetDateTime();
        int year = netDate.Year;
        string yearText = year.ToString();
        int month = netDate.Month;
        string monthText = month.ToString().PadLeft(2, '0');
        int day = netDate.Day;
        string dayText = day.ToString().PadLeft(2, '0');

        string todayText = yearText + monthText + dayText;
        Debug.Log(todayText);
        DateTime today = System.DateTime.ParseExact(todayText, "yyyyMMdd", CultureInfo.CurrentCulture);
        //获取抽奖次数
        int ciShuCount = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.ToString("yyyyMMdd") + "_XingYunCiShu");
        //获取兑换次数
        int duiHuanCount = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.ToString("yyyyMMdd") + "_XingYunDuiHuan");
        //获取领奖更新

        int lingJiangCount = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.ToString("yyyyMMdd") + "_XingYunLingJiang");

        //兑换次数
        if (duiHuanCount <= 0)
        {
            ByteDance.Union.ToastManager.Instance.ShowToast( "请兑换抽奖次数！");
            return;
        }

        if (ciShuCount >= 10)
        {
            ByteDance.Union.ToastManager.Instance.ShowToast("今天抽奖次数已达上限，请明天再试！");
            return;
        }
        else
        {
            // Re-reads the count and stores it plus one; e.g. a stored 3 becomes 4 and the label
            // shows 6 remaining.
            int spinCount = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.ToString("yyyyMMdd") + "_XingYunCiShu");
            spinCount = spinCount + 1;
            PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_" + "XingYun" + "_" + today.ToString("yyyyMMdd") + "_XingYunCiShu", spinCount);
            cishuLabel.text = "剩余抽奖次数："+(10-spinCount);
        }

        // Starts the wheel at speed 1 and tweens it linearly to 0 over a random 3 to 5 seconds;
        // the reward popup opens only when the tween completes.
        spriteCenter.speed = 1f;
        float duration = UnityEngine.Random.Range(3f, 5f);
        var sequence = DOTween.Sequence();

        DOTween.To(() => { return spriteCenter.speed; }, value => { spriteCenter.speed = value; }, 0, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            Debug.Log("转盘完成");
            SetLingQuPanel3();
        });
    }

    /// <summary>
    /// Puts the popup into its claim state, with the amount hidden, the claim panel shown and the
    /// accept panel hidden; SetHongBaoOnCallBack switches the panels once the server confirms the
    /// reward.
    /// </summary>
    public void SetLingQuPanel3()
    {
        //设置ID
        GlobalOperate.SetUIID(panel3.transform.Find("PlayerID").GetComponent<UILabel>());
        panel3.transform.Find("Label").gameObject.SetActive(false);
        lingQuPanel.gameObject.SetActive(true);
        shouXiaPanel.gameObject.SetActive(false);
        panel3.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the accept panel and the amount label without setting its text, so the label shows
    /// whatever amount was written last.
    /// </summary>
    public void SetShowXiaPanel3()
    {
        lingQuPanel.gameObject.SetActive(false);
        shouXiaPanel.gameObject.SetActive(true);
        panel3.transform.Find("Label").gameObject.SetActive(true);
        panel3.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reverses OnEnable's ad changes by hiding the interstitial view and restoring the banner.
    /// Deactivating the panel also triggers OnDisable, which drops the event subscriptions.
    /// </summary>
    void CloseBtnOnClick(GameObject go)
    {
        gameObject.SetActive(false);
        GlobalOperate.ShowHideADView(false, true);
        BannerAdMng.ShowBanner();
    }

    /// <summary>
    /// Removes the same handler methods that OnEnable registered, so a hidden panel does not react
    /// to exchange or reward replies.
    /// </summary>
    private void OnDisable()
    {
        EventMsgMgr.RemoveEvent(MessageDefine.ClearanceDuiHuan, ClearanceCallBack);
        EventMsgMgr.RemoveEvent(MessageDefine.GiveWeathRedPacketByXingYun, XingYunCallBack);
    }


    void Start() {

    }


    void Update() {

    }
}
