/*
 * Runs six reward popups and the rewarded-video request chain behind them. ShowPanelByLingQuN
 * opens panels 1 to 5 in a first state. Their TiXianBtn clicks pass SetIsCanBtn, CheckCD and
 * sometimes a GetTiLi check, set a video point in VideoInfo, and call RequestGetCheckVideoCount;
 * its handler then calls ShowRewardNormalV, which dispatches the ad or starts the ten-second
 * AdWaitEvent countdown. Handlers registered in OnEnable chain AddPreEcpm to sendTime to
 * insertGuangGaoEcpm, and the insertGuangGaoEcpm handler picks the reward request from the video
 * point. These steps share state through the static VideoInfo fields and
 * AdFunctionScript.isLoading, and reward replies move the open panel to its second state through
 * SetShowXiaShowPanel.
 */
namespace ET
{
    using UnityEngine;
    using System.Collections;
    using System;
    using DG.Tweening;
    using UnityEngine.UI;
    using ByteDance.Union;
    using LitJson;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// 弹出界面
    /// </summary>
    public class TanCuanPanel : MonoBehaviour
    {
        /// <summary>
        /// Static reference assigned in Awake. SetAdWaitEvent builds its countdown enumerator from
        /// it, so the coroutine runs on this component but reads the AdWaitPanel of whichever
        /// instance woke last.
        /// </summary>
        public static TanCuanPanel tanCuanScript;
        /// <summary>
        /// Panels 1, 2 and 4 switch between LingQuPanel and ShouXiaPanel children. Panels 3 and 5
        /// instead toggle TiXianBtn, SpriteHB and Label directly under the root. Panel 6 has one
        /// TiXianBtn, which leads to the tiXianPanel.
        /// </summary>
        public GameObject goPanel1;
        public GameObject goPanel2;
        public GameObject goPanel3;
        public GameObject goPanel4;
        public GameObject goPanel5;
        public GameObject goPanel6;
        /// <summary>
        /// Shown only while AdWaitEvent counts down; its Label child is rewritten once a second.
        /// </summary>
        public GameObject AdWaitPanel;
        /// <summary>
        /// Holds the running countdown so that SetAdWaitEvent can stop it before starting a new
        /// one. Without it, a restart would leave two countdowns writing the same label and hiding
        /// the same panel.
        /// </summary>
        private Coroutine adWaitEvent;
        /// <summary>
        /// The *_1 buttons start the video request for panel N. The *_2 buttons sit inside
        /// ShouXiaPanel and close the popup once the reward is shown.
        /// </summary>
        public UIButton tiXianBtn1_1;
        public UIButton tiXianBtn2_1;
        public UIButton tiXianBtn3_1;
        public UIButton tiXianBtn4_1;
        public UIButton tiXianBtn5_1;
        public UIButton tiXianBtn1_2;
        public UIButton tiXianBtn2_2;
        public UIButton tiXianBtn3_2;
        public UIButton tiXianBtn4_2;
        public UIButton tiXianBtn5_2;
        public UIButton tiXian_QianWang;
        public UIButton closeBtn1;
        public UIButton closeBtn2;
        public UIButton closeBtn3;
        public UIButton closeBtn4;
        public UIButton closeBtn5;
        public UIButton closeBtn6;

        public int index = -1;
        public int isJaShuJiaoShui = -1;
        /// <summary>
        /// Every Find path here must exist in the hierarchy. Find returns null for a missing child,
        /// and the following .gameObject call then throws, so no later handler would be wired.
        /// </summary>
        private void Awake()
        {
            tanCuanScript = this;
            goPanel1 = this.gameObject.transform.Find("Panel1").gameObject;
            goPanel2 = this.gameObject.transform.Find("Panel2").gameObject;
            goPanel3 = this.gameObject.transform.Find("Panel3").gameObject;
            goPanel4 = this.gameObject.transform.Find("Panel4").gameObject;
            goPanel5 = this.gameObject.transform.Find("Panel5").gameObject;
            goPanel6 = this.gameObject.transform.Find("Panel6").gameObject;
            AdWaitPanel = this.gameObject.transform.Find("AdWaitPanel").gameObject;
            // Panels 3 and 5 have no LingQuPanel: their TiXianBtn is found directly under the
            // panel root, which matches how ShowPanelByLingQu3 and ShowPanelByLingQu5 toggle it
            // there.
            tiXianBtn1_1 = goPanel1.transform.Find("LingQuPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn2_1 = goPanel2.transform.Find("LingQuPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn3_1 = goPanel3.transform.Find("TiXianBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn4_1 = goPanel4.transform.Find("LingQuPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn5_1 = goPanel5.transform.Find("TiXianBtn").gameObject.GetComponent<UIButton>();

            tiXianBtn1_2 = goPanel1.transform.Find("ShouXiaPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn2_2 = goPanel2.transform.Find("ShouXiaPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn3_2 = goPanel3.transform.Find("ShouXiaPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn4_2 = goPanel4.transform.Find("ShouXiaPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn5_2 = goPanel5.transform.Find("ShouXiaPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
            tiXian_QianWang = goPanel6.transform.Find("TiXianBtn").gameObject.GetComponent<UIButton>();

            closeBtn1 = goPanel1.transform.Find("CloseBtn").gameObject.GetComponent<UIButton>();
            closeBtn2 = goPanel2.transform.Find("CloseBtn").gameObject.GetComponent<UIButton>();
            closeBtn3 = goPanel3.transform.Find("CloseBtn").gameObject.GetComponent<UIButton>();
            closeBtn4 = goPanel4.transform.Find("CloseBtn").gameObject.GetComponent<UIButton>();
            closeBtn5 = goPanel5.transform.Find("CloseBtn").gameObject.GetComponent<UIButton>();
            closeBtn6 = goPanel6.transform.Find("CloseBtn").gameObject.GetComponent<UIButton>();

            // Assigning onClick with = replaces any handler already on that listener instead of
            // adding one, so running Awake again would not double the calls.
            UIEventListener.Get(tiXianBtn1_1.gameObject).onClick = this.TiXianOnClick1;
            UIEventListener.Get(tiXianBtn2_1.gameObject).onClick = this.TiXianOnClick2;
            UIEventListener.Get(tiXianBtn3_1.gameObject).onClick = this.TiXianOnClick3;
            UIEventListener.Get(tiXianBtn4_1.gameObject).onClick = this.TiXianOnClick4;
            UIEventListener.Get(tiXianBtn5_1.gameObject).onClick = this.TiXianOnClick5;

            // The ShouXiaPanel buttons close their popup. ShowXiaOnClick4 also has a separate
            // GetIsPut path.
            UIEventListener.Get(tiXianBtn1_2.gameObject).onClick = this.ShowXiaOnClick1;
            UIEventListener.Get(tiXianBtn2_2.gameObject).onClick = this.ShowXiaOnClick2;
            UIEventListener.Get(tiXianBtn3_2.gameObject).onClick = this.ShowXiaOnClick3;
            UIEventListener.Get(tiXianBtn4_2.gameObject).onClick = this.ShowXiaOnClick4;
            UIEventListener.Get(tiXianBtn5_2.gameObject).onClick = this.ShowXiaOnClick5;

            // Panel 6 has a single button that opens the tiXianPanel through QiWangTiXianOnClick.
            UIEventListener.Get(tiXian_QianWang.gameObject).onClick = this.QiWangTiXianOnClick;

            // The close handlers receive the clicked object here. CloseAllPanel calls the same
            // handlers with null to tell the two cases apart.
            UIEventListener.Get(closeBtn1.gameObject).onClick = this.CloseOnClick1;
            UIEventListener.Get(closeBtn2.gameObject).onClick = this.CloseOnClick2;
            UIEventListener.Get(closeBtn3.gameObject).onClick = this.CloseOnClick3;
            UIEventListener.Get(closeBtn4.gameObject).onClick = this.CloseOnClick4;
            UIEventListener.Get(closeBtn5.gameObject).onClick = this.CloseOnClick5;
            UIEventListener.Get(closeBtn6.gameObject).onClick = this.CloseOnClick6;
        }
        /// <summary>
        /// 关闭所有弹窗
        /// </summary>
        public void CloseAllPanel()
        {
            // Closes only the panels that are active. Passing null makes each close handler skip
            // its uploadLog call. Closing panels 1 to 5 also runs ShowHideADView(false) and
            // ShowBanner once per open panel, while panel 6 is only hidden.
            if (goPanel1.activeSelf)
            {
                this.CloseOnClick1(null);
            }
            if (goPanel2.activeSelf)
            {
                this.CloseOnClick2(null);
            }
            if (goPanel3.activeSelf)
            {
                this.CloseOnClick3(null);
            }
            if (goPanel4.activeSelf)
            {
                this.CloseOnClick4(null);
            }
            if (goPanel5.activeSelf)
            {
                this.CloseOnClick5(null);
            }
            if (goPanel6.activeSelf)
            {
                this.CloseOnClick6(null);
            }
        }
        /// <summary>
        /// 设置弹窗6
        /// </summary>
        public void SetTanCuan6()
        {
            // Opens panel 6 without touching the banner or the ad view, which is why CloseOnClick6
            // restores neither. GiveWeathRedPacketCallBack calls this only when its PlayerPrefs
            // entry is still empty.
            AndroidUnity.au.RequestServer("uploadLog", "", "log=打开三千红包界面", true);
            GlobalOperate.SetUIID(goPanel6.transform.Find("PlayerID").GetComponent<UILabel>());
            goPanel6.gameObject.SetActive(true);
        }
        /// <summary>
        /// 前往提现
        /// </summary>
        /// <param name="go"></param>
        private void QiWangTiXianOnClick(GameObject go)
        {
            // An accountstatus of 2 ignores the click, the same gate the ShowPanelByLingQu methods
            // use. SetIsCanBtn is a second gate, and a false result also drops the click.
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            // Popups are closed and the tiXianPanel shown only when that panel is not already
            // active. With it already open, the click does nothing and panel 6 stays up.
            if (!GlobalOperate.UIMainPanel.GetComponent<UIMainPanel>().tiXianPanel.gameObject.activeSelf)
            {
                this.CloseAllPanel();
                GlobalOperate.UIMainPanel.GetComponent<UIMainPanel>().tiXianPanel.gameObject.SetActive(true);
            }

        }
        /// <summary>
        /// Polls ad readiness once a second for at most ten seconds. For i from 1 to 9, secondsLeft
        /// runs 9 down to 1, the label shows that number and the readiness test runs. At i = 10,
        /// secondsLeft is 0, so the else branch uploads the failure log and hides the panel. A
        /// positive test ends the loop early.
        /// </summary>
        public IEnumerator AdWaitEvent()
        {
            AndroidUnity.au.RequestServer("uploadLog", "", "log=开启十秒倒计时加载激励视频界面", true);
            float time = 10;
            float secondsLeft = 10;
            var label = AdWaitPanel.transform.Find("Label").gameObject.GetComponent<UILabel>();
            label.text = "广告加载中，等待10秒";
            // The text is set before the panel is shown, so the first visible frame reads 10
            // rather than a stale count.
            AdWaitPanel.gameObject.SetActive(true);
            for (int i = 1; i <= 10; i++)
            {
                yield return new WaitForSeconds(1);
                secondsLeft = time - i;
                if (secondsLeft > 0)
                {
                    label.text = "广告加载中，等待" + ((int)secondsLeft).ToString() + "秒";
                    Debug.Log("AdWaitEvent:" + ABURewardVideoAd.isReady().ToString() 
                        + "__" + AdFunctionScript.rewardVideoAdLoadSuccess.ToString()
                        + "__" + Singeton<AdFunctionScript>.Instance.isLoading.ToString());
                    // This is the same three-part test ShowRewardNormalV uses. The SDK ad must
                    // report ready, the static load flag must be set, and isLoading must equal 2.
                    if (ABURewardVideoAd.isReady() && AdFunctionScript.rewardVideoAdLoadSuccess
                        && Singeton<AdFunctionScript>.Instance.isLoading == 2) {
                        //广告缓存加载成功
                        AdWaitPanel.gameObject.SetActive(false);
                        
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            // Running the checkVideoCount round trip again lets
                            // CheckVideoCountCallBack call ShowRewardNormalV. With all three
                            // conditions true, that takes the reward_show branch. Off Android the
                            // panel just closes.
                            RequestGetCheckVideoCount();
                        }
                        AndroidUnity.au.RequestServer("uploadLog", "", "log=十秒倒计时界面视频加载成功关闭", true);
                        break;
                    }
                }
                else
                {
                    AndroidUnity.au.RequestServer("uploadLog", "", "log=十秒倒计时界面视频加载失败关闭", true);
                    AdWaitPanel.gameObject.SetActive(false);
                    break;
                }
            }
        }
        /// <summary>
        /// 显示1 加速界面 领取按钮
        /// </summary>
        public void ShowPanelByLingQu1()
        {
            // Fills both PlayerID labels, hides the banner, turns the ad view on and may schedule
            // an interstitial before showing the panel. CloseOnClick1 and ShowXiaOnClick1 undo the
            // banner and ad-view changes.
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=打开加速红包界面", true);
            GlobalOperate.SetUIID(goPanel1.transform.Find("LingQuPanel/PlayerID").GetComponent<UILabel>());
            GlobalOperate.SetUIID(goPanel1.transform.Find("PlayerID").GetComponent<UILabel>());
            BannerAdMng.CloseBanner();
            GlobalOperate.ShowHideADView(true);
            this.SetShowAdByRate();
            // LingQuPanel is forced on and ShouXiaPanel off, so reopening a panel left in its
            // second state starts over in its first state.
            goPanel1.transform.Find("LingQuPanel").gameObject.SetActive(true);
            goPanel1.transform.Find("ShouXiaPanel").gameObject.SetActive(false);
            goPanel1.SetActive(true);
        }
        /// <summary>
        /// 显示 2 浇水界面领取按钮
        /// </summary>
        public void ShowPanelByLingQu2()
        {
            // Follows the same sequence as ShowPanelByLingQu1, applied to panel 2 with its own log
            // text.
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=打开浇水红包界面", true);
            GlobalOperate.SetUIID(goPanel2.transform.Find("LingQuPanel/PlayerID").GetComponent<UILabel>());
            GlobalOperate.SetUIID(goPanel2.transform.Find("PlayerID").GetComponent<UILabel>());
            BannerAdMng.CloseBanner();
            GlobalOperate.ShowHideADView(true);
            this.SetShowAdByRate();
            goPanel2.transform.Find("LingQuPanel").gameObject.SetActive(true);
            goPanel2.transform.Find("ShouXiaPanel").gameObject.SetActive(false);
            goPanel2.SetActive(true);
        }
        /// <summary>
        /// 显示 3 气泡界面领取按钮
        /// </summary>
        public void ShowPanelByLingQu3()
        {
            // Panel 3 has no LingQuPanel, so only the root PlayerID label is filled.
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=打开气泡红包界面", true);
            GlobalOperate.SetUIID(goPanel3.transform.Find("PlayerID").GetComponent<UILabel>());
            BannerAdMng.CloseBanner();
            GlobalOperate.ShowHideADView(true);
            this.SetShowAdByRate();
            // The first state of panel 3 shows TiXianBtn and hides SpriteHB and Label.
            // ShowPanelByShowXia3 sets the reverse, and ShouXiaPanel is hidden again here.
            goPanel3.transform.Find("SpriteHB").gameObject.SetActive(false);
            goPanel3.transform.Find("Label").gameObject.SetActive(false);
            goPanel3.transform.Find("TiXianBtn").gameObject.SetActive(true);
            goPanel3.transform.Find("ShouXiaPanel").gameObject.SetActive(false);
            goPanel3.SetActive(true);
        }
        /// <summary>
        /// 显示 4 体力界面领取按钮
        /// </summary>
        public void ShowPanelByLingQu4()
        {
            // When GetIsPut is true, panel 4 opens showing +5 and skips the account check, the log
            // upload, the banner and ad-view calls, and the interstitial. TiXianOnClick4 and
            // ShowXiaOnClick4 take matching branches, so this path never requests a video.
            if (AndroidUnity.au.GetIsPut())
            {
                GlobalOperate.SetUIID(goPanel4.transform.Find("LingQuPanel/PlayerID").GetComponent<UILabel>());
                GlobalOperate.SetUIID(goPanel4.transform.Find("PlayerID").GetComponent<UILabel>());
                // The first-state label is fixed at +5, matching the default that
                // ShowPanelByShowXia4 uses when its argument is empty.
                goPanel4.transform.Find("LingQuPanel/Label").GetComponent<UILabel>().text = "+5";
                goPanel4.transform.Find("LingQuPanel/Label").gameObject.SetActive(true);
                goPanel4.transform.Find("LingQuPanel").gameObject.SetActive(true);
                goPanel4.transform.Find("ShouXiaPanel").gameObject.SetActive(false);
                goPanel4.SetActive(true);
                return;
            }
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=打开增加体力界面", true);
            GlobalOperate.SetUIID(goPanel4.transform.Find("LingQuPanel/PlayerID").GetComponent<UILabel>());
            GlobalOperate.SetUIID(goPanel4.transform.Find("PlayerID").GetComponent<UILabel>());
            BannerAdMng.CloseBanner();
            GlobalOperate.ShowHideADView(true);
            this.SetShowAdByRate();
            goPanel4.transform.Find("LingQuPanel/Label").GetComponent<UILabel>().text = "+5";
            goPanel4.transform.Find("LingQuPanel/Label").gameObject.SetActive(true);
            goPanel4.transform.Find("LingQuPanel").gameObject.SetActive(true);
            goPanel4.transform.Find("ShouXiaPanel").gameObject.SetActive(false);
            goPanel4.SetActive(true);
        }
        /// <summary>
        /// 显示 5 收获界面领取按钮
        /// </summary>
        public void ShowPanelByLingQu5()
        {
            // Mirrors ShowPanelByLingQu3 for panel 5, whose root holds the same SpriteHB, Label
            // and TiXianBtn children.
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=打开收获红包界面", true);
            GlobalOperate.SetUIID(goPanel5.transform.Find("PlayerID").GetComponent<UILabel>());
            BannerAdMng.CloseBanner();
            GlobalOperate.ShowHideADView(true);
            this.SetShowAdByRate();
            goPanel5.transform.Find("SpriteHB").gameObject.SetActive(false);
            goPanel5.transform.Find("Label").gameObject.SetActive(false);
            goPanel5.transform.Find("TiXianBtn").gameObject.SetActive(true);
            goPanel5.transform.Find("ShouXiaPanel").gameObject.SetActive(false);
            goPanel5.SetActive(true);
        }
        /// <summary>
        /// 显示1 加速界面 收下按钮
        /// </summary>
        /// <param name="hb">红包值</param>
        public void ShowPanelByShowXia1(string hb)
        {
            // An empty or null value becomes "0", so the label reads +0. This method does not
            // activate goPanel1 itself; the change is visible only while the panel is already
            // open, which is how SetShowXiaShowPanel picks it.
            if (string.IsNullOrEmpty(hb))
            {
                hb = "0";
            }
            GlobalOperate.SetUIID(goPanel1.transform.Find("ShouXiaPanel/PlayerID").GetComponent<UILabel>());
            goPanel1.transform.Find("ShouXiaPanel/Label").GetComponent<UILabel>().text = "+" + hb;
            goPanel1.transform.Find("ShouXiaPanel").gameObject.SetActive(true);
            goPanel1.transform.Find("LingQuPanel").gameObject.SetActive(false);
        }
        /// <summary>
        /// 根据概率显示广告
        /// </summary>
        public void SetShowAdByRate()
        {
            //按概率插屏
            var userRate = GlobalOperate.GetUserData("videoInsertRate");
            // A missing videoInsertRate is treated as 0, which shows the interstitial on every
            // call.
            if (string.IsNullOrEmpty(userRate))
            {
                userRate = "0";
            }
            int rate = int.Parse(userRate);
            // Random.Range with int arguments excludes its upper bound, so randomNum is 1 to 99.
            // The ad is scheduled when randomNum is greater than rate. With rate 30, draws 31 to
            // 99 qualify, 69 of 99; with rate 0 every draw qualifies; with rate 99 or more none
            // does.
            int randomNum = UnityEngine.Random.Range(1, 100);
            Debug.Log("SetShowAdByRate：设定概率为" + userRate + "实际获取的概率为：" + randomNum);
            if (randomNum > rate)
            {
                StartCoroutine(ShowAd());
            }
        }
        IEnumerator ShowAd()
        {
            // The delay comes from videoInsertTime in seconds and defaults to 1. float.Parse
            // accepts fractions, so "1.5" waits one and a half seconds before ShowChaQuanPing(0).
            var time = GlobalOperate.GetUserData("videoInsertTime");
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
        /// 显示2 浇水界面 收下按钮
        /// </summary>
        /// <param name="hb">红包值</param>
        public void ShowPanelByShowXia2(string hb)
        {
            // Uses the same empty-value default and panel switch as ShowPanelByShowXia1, applied
            // to panel 2.
            if (string.IsNullOrEmpty(hb))
            {
                hb = "0";
            }
            Debug.Log("xxxxxxxxx42222222222224" + hb);
            GlobalOperate.SetUIID(goPanel2.transform.Find("ShouXiaPanel/PlayerID").GetComponent<UILabel>());
            goPanel2.transform.Find("ShouXiaPanel/Label").GetComponent<UILabel>().text = "+" + hb;
            goPanel2.transform.Find("ShouXiaPanel").gameObject.SetActive(true);
            goPanel2.transform.Find("LingQuPanel").gameObject.SetActive(false);
        }
        /// <summary>
        /// 显示3 气泡界面 收下按钮
        /// </summary>
        /// <param name="hb">红包值</param>
        public void ShowPanelByShowXia3(string hb)
        {
            // This method has no empty-value default. A null hb concatenates as an empty string,
            // so the label would read "+". Hiding TiXianBtn keeps the video button from being
            // pressed again while the result is shown.
            goPanel3.transform.Find("TiXianBtn").gameObject.SetActive(false);
            goPanel3.transform.Find("Label").GetComponent<UILabel>().text = "+" + hb;

            goPanel3.transform.Find("SpriteHB").gameObject.SetActive(true);
            goPanel3.transform.Find("Label").gameObject.SetActive(true);
            goPanel3.transform.Find("ShouXiaPanel").gameObject.SetActive(true);
        }
        /// <summary>
        /// 显示4 体力界面 收下按钮
        /// </summary>
        /// <param name="tili">体力</param>
        public void ShowPanelByShowXia4(string tili)
        {
            // An empty value defaults to 5, the same amount the first state and the GetIsPut path
            // use.
            if (string.IsNullOrEmpty(tili))
            {
                tili = "5";
            }
            GlobalOperate.SetUIID(goPanel4.transform.Find("ShouXiaPanel/PlayerID").GetComponent<UILabel>());
            goPanel4.transform.Find("ShouXiaPanel/Label").GetComponent<UILabel>().text = "+" + tili;
            goPanel4.transform.Find("ShouXiaPanel").gameObject.SetActive(true);
            goPanel4.transform.Find("LingQuPanel").gameObject.SetActive(false);
        }
        /// <summary>
        /// 显示5 收获界面 收下按钮
        /// </summary>
        /// <param name="hb">红包值</param>
        public void ShowPanelByShowXia5(string hb)
        {
            // Mirrors ShowPanelByShowXia3 for panel 5, with no default for an empty hb.
            goPanel5.transform.Find("TiXianBtn").gameObject.SetActive(false);
            goPanel5.transform.Find("Label").GetComponent<UILabel>().text = "+" + hb;

            goPanel5.transform.Find("SpriteHB").gameObject.SetActive(true);
            goPanel5.transform.Find("Label").gameObject.SetActive(true);
            goPanel5.transform.Find("ShouXiaPanel").gameObject.SetActive(true);
        }
        public void SetShowXiaShowPanel(string hb, bool isShow = false)
        {
            // With isShow true, only the first active panel in the order 1 to 5 is updated, and
            // panel 6 is never touched. For example, SetHongBaoCallBack passing "25" while panel 2
            // is open shows +25 there.
            if (isShow)
            {
                if (goPanel1.activeSelf)
                {
                    ShowPanelByShowXia1(hb);
                }
                else if (goPanel2.activeSelf)
                {
                    ShowPanelByShowXia2(hb);
                }
                else if (goPanel3.activeSelf)
                {
                    ShowPanelByShowXia3(hb);
                }
                else if (goPanel4.activeSelf)
                {
                    ShowPanelByShowXia4(hb);
                }
                else if (goPanel5.activeSelf)
                {
                    ShowPanelByShowXia5(hb);
                }
            }
            // This block runs on Android whatever isShow is, so a call with "-1" and false still
            // hides the banner and may schedule an interstitial. Exceptions from ShowHideADView
            // are swallowed so the interstitial step still runs.
            if (Application.platform == RuntimePlatform.Android)
            {
                BannerAdMng.CloseBanner();
                try
                {
                    GlobalOperate.ShowHideADView(true);
                }
                catch (Exception)
                {
                }
                Debug.Log(" BannerAdMng.CloseBanner()   010");
                this.SetShowAdByRate();
            }

        }
        /// <summary>
        /// 检查广告冷却时间
        /// </summary>
        /// <returns>冷却结束返回true</returns>
        public bool CheckCD()
        {
            // The remaining time is now minus (show_etime_point plus cdSeconds times 1000). The
            // times 1000 puts the cooldown on the millisecond scale of the timestamps. For
            // example, a point of 1,000,000, a cd of 30 and a now of 1,020,000 give -10,000, so
            // the toast says 10 and the method returns false.
            long cdSeconds = GlobalOperate.instance.SetGuangGaoCD();
            long now = long.Parse(GlobalOperate.GetTimeStampLong());
            long remain = now - (VideoInfo.show_etime_point + cdSeconds * 1000);
            Debug.Log("MainListItemId.REWARD_SHOW----:" + cdSeconds.ToString());
            Debug.Log("MainListItemId.REWARD_SHOW----:" + VideoInfo.show_etime_point.ToString());
            Debug.Log("MainListItemId.REWARD_SHOW----:" + cdSeconds.ToString());
            Debug.Log("MainListItemId.REWARD_SHOW----:" + remain.ToString());
            if (remain > 0)
            {
                return true;
            }
            // The cast truncates toward zero. A remaining time of -400 becomes 0 and is raised to
            // 1, so the toast never says 0 seconds. A remaining time of exactly 0 also refuses,
            // with a 1-second message.
            int waitSeconds = Mathf.Abs((int)(remain / 1000f));
            if (waitSeconds == 0)
            {
                waitSeconds = 1;
            }
            ToastManager.Instance.ShowToast("广告冷却中，请" + waitSeconds.ToString() + "秒后尝试");
            return false;
        }
        /// <summary>
        /// 提现按钮1 加速
        /// </summary>
        /// <param name="go"></param>
        private void TiXianOnClick1(GameObject go)
        {
            // The checks run in this order: SetIsCanBtn, CheckCD, then GetTiLi must parse to a
            // positive number. Any failure returns before VideoInfo is touched.
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            if (!CheckCD())
            {
                return;
            }
            if (int.Parse(GlobalOperate.GetTiLi()) <= 0)
            {
                ToastManager.Instance.ShowToast("体力不足，请在右上角增加体力！");
                return;
            }
            // Video point 2 selects the InsertGuangGaoEcpmCallBack branch that stores id and
            // is_low and requests giveWeathRedPacket. When VideoInfo.key is empty, a getValue
            // request is sent instead of the count check.
            VideoInfo.SetVideoPoint(2);
            if (string.IsNullOrEmpty(VideoInfo.key))
            {
                AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue);
            }else
            RequestGetCheckVideoCount();
            // SetCorPause runs on both branches, right after the request is issued and before any
            // reply is handled.
            MainGameUI.instance.SetCorPause();
        }
        /// <summary>
        /// 提现按钮2 浇水
        /// </summary>
        /// <param name="go"></param>
        private void TiXianOnClick2(GameObject go)
        {
            // Works like TiXianOnClick1, including the GetTiLi check and video point 2.
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            if (!CheckCD())
            {
                return;
            }
            if (int.Parse(GlobalOperate.GetTiLi()) <= 0)
            {
                ToastManager.Instance.ShowToast("体力不足，请在右上角增加体力！");
                return;
            }
            VideoInfo.SetVideoPoint(2);
            if (string.IsNullOrEmpty(VideoInfo.key))
            {
                AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue);
            }
            else
                RequestGetCheckVideoCount();
            MainGameUI.instance.SetCorPause();
        }
        /// <summary>
        /// 提现按钮3 气泡
        /// </summary>
        /// <param name="go"></param>
        private void TiXianOnClick3(GameObject go)
        {
            // Panel 3 skips the GetTiLi check and uses video point 0. In
            // InsertGuangGaoEcpmCallBack, that point also raises the per-user _QiPao counter
            // before requesting giveWeathRedPacket.
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            if (!CheckCD())
            {
                return;
            }
            VideoInfo.SetVideoPoint(0);
            if (string.IsNullOrEmpty(VideoInfo.key))
            {
                AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue);
            }
            else
                RequestGetCheckVideoCount();
            MainGameUI.instance.SetCorPause();
        }
        /// <summary>
        /// 提现按钮4 体力
        /// </summary>
        /// <param name="go"></param>
        private void TiXianOnClick4(GameObject go)
        {
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            if (!CheckCD())
            {
                return;
            }
            // When GetIsPut is true, the panel moves straight to its second state with +5 after
            // the cooldown check, and no request is sent.
            if (AndroidUnity.au.GetIsPut())
            {
                ShowPanelByShowXia4("5");
                return;
            }
            // Video point 1 leads InsertGuangGaoEcpmCallBack to a videoshan request, which passes
            // the LookVideoGetTiLi id that LookVideoGetTiLiCallBack is registered for.
            VideoInfo.SetVideoPoint(1);
            if (string.IsNullOrEmpty(VideoInfo.key))
            {
                AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue);
            }
            else
                RequestGetCheckVideoCount();
            MainGameUI.instance.SetCorPause();
        }
        /// <summary>
        /// 提现按钮5 收获
        /// </summary>
        /// <param name="go"></param>
        private void TiXianOnClick5(GameObject go)
        {
            // Panel 5 skips the GetTiLi check but uses video point 2, like panels 1 and 2.
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }

            if (!CheckCD())
            {
                return;
            }
            VideoInfo.SetVideoPoint(2);
            if (string.IsNullOrEmpty(VideoInfo.key))
            {
                AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue);
            }
            else
                RequestGetCheckVideoCount();
            MainGameUI.instance.SetCorPause();
        }
        /// <summary>
        /// 关闭按钮1.加速
        /// </summary>
        /// <param name="go"></param>
        private void CloseOnClick1(GameObject go)
        {
            // go is null when CloseAllPanel calls this, which skips the log upload for closes not
            // made by a click. Turning the ad view off and showing the banner undoes what
            // ShowPanelByLingQu1 set.
            if(go != null)
                AndroidUnity.au.RequestServer("uploadLog", "", "log=关闭加速界面", true);
            goPanel1.gameObject.SetActive(false);
            GlobalOperate.ShowHideADView(false);
            BannerAdMng.ShowBanner();
        }
        /// <summary>
        /// 关闭按钮2.浇水
        /// </summary>
        /// <param name="go"></param>
        private void CloseOnClick2(GameObject go)
        {
            // Has the same close steps as CloseOnClick1, for panel 2.
            if (go != null)
                AndroidUnity.au.RequestServer("uploadLog", "", "log=关闭浇水界面", true);
            goPanel2.gameObject.SetActive(false);
            GlobalOperate.ShowHideADView(false);
            BannerAdMng.ShowBanner();
        }
        /// <summary>
        /// 关闭按钮3.气泡  
        /// </summary>
        /// <param name="go"></param>
        private void CloseOnClick3(GameObject go)
        {
            if (go != null)
                AndroidUnity.au.RequestServer("uploadLog", "", "log=关闭气泡界面", true);
            goPanel3.gameObject.SetActive(false);
            GlobalOperate.ShowHideADView(false);
            BannerAdMng.ShowBanner();
        }
        /// <summary>
        /// 关闭按钮4.体力
        /// </summary>
        /// <param name="go"></param>
        private void CloseOnClick4(GameObject go)
        {
            if (go != null)
                AndroidUnity.au.RequestServer("uploadLog", "", "log=关闭体力界面", true);
            goPanel4.gameObject.SetActive(false);
            GlobalOperate.ShowHideADView(false);
            BannerAdMng.ShowBanner();
        }
        /// <summary>
        /// 关闭按钮5.收获界面
        /// </summary>
        /// <param name="go"></param>
        private void CloseOnClick5(GameObject go)
        {
            if (go != null)
                AndroidUnity.au.RequestServer("uploadLog", "", "log=关闭收获界面", true);
            goPanel5.gameObject.SetActive(false);
            GlobalOperate.ShowHideADView(false);
            BannerAdMng.ShowBanner();
        }
        /// <summary>
        /// 关闭按钮6.三千红包
        /// </summary>
        /// <param name="go"></param>
        private void CloseOnClick6(GameObject go)
        {
            if (go != null)
                AndroidUnity.au.RequestServer("uploadLog", "", "log=关闭三千红包界面", true);
            // Only hides the panel, because SetTanCuan6 never changed the banner or the ad view.
            goPanel6.gameObject.SetActive(false);
        }
        /// <summary>
        /// 收下按钮1.加速界面
        /// </summary>
        /// <param name="go"></param>
        private void ShowXiaOnClick1(GameObject go)
        {
            // Closes the popup in its second state, restores the banner and ad view, and starts
            // the EffectManager effect.
            goPanel1.gameObject.SetActive(false);
            GlobalOperate.ShowHideADView(false);
            BannerAdMng.ShowBanner();
            EffectManager.Instance.StartPlay();
        }
        /// <summary>
        /// 收下按钮2.浇水界面
        /// </summary>
        /// <param name="go"></param>
        private void ShowXiaOnClick2(GameObject go)
        {
            goPanel2.gameObject.SetActive(false);
            GlobalOperate.ShowHideADView(false);
            BannerAdMng.ShowBanner();
            EffectManager.Instance.StartPlay();
        }
        /// <summary>
        /// 收下按钮3.气泡界面
        /// </summary>
        /// <param name="go"></param>
        private void ShowXiaOnClick3(GameObject go)
        {
            goPanel3.gameObject.SetActive(false);
            GlobalOperate.ShowHideADView(false);
            BannerAdMng.ShowBanner();
            EffectManager.Instance.StartPlay();
        }
        /// <summary>
        /// 收下按钮4.体力界面
        /// </summary>
        /// <param name="go"></param>
        private void ShowXiaOnClick4(GameObject go)
        {
            // When GetIsPut is true, 5 is added to the Game_TiLi string in PlayerPrefs, so "12"
            // becomes "17" and a missing value becomes "5". The display is then refreshed. This
            // path returns without touching the banner or ad view, matching the GetIsPut opening
            // path that never changed them.
            if (AndroidUnity.au.GetIsPut())
            {
                goPanel4.gameObject.SetActive(false);
                var oldTiLi = PlayerPrefs.GetString("Game_TiLi");
                if (string.IsNullOrEmpty(oldTiLi))
                {
                    oldTiLi = "0";
                }
                int tiLi = int.Parse(oldTiLi);
                tiLi = tiLi + 5;
                PlayerPrefs.SetString("Game_TiLi", tiLi.ToString());
                MainInfoPanel.instance.SetTiLi();
                return;
            }
            // The normal path restores the banner and ad view but, unlike the other second-state
            // buttons, starts no effect.
            goPanel4.gameObject.SetActive(false);
            GlobalOperate.ShowHideADView(false);
            BannerAdMng.ShowBanner();
        }
        /// <summary>
        /// 收下按钮5.收获
        /// </summary>
        /// <param name="go"></param>
        private void ShowXiaOnClick5(GameObject go)
        {
            goPanel5.gameObject.SetActive(false);
            GlobalOperate.ShowHideADView(false);
            BannerAdMng.ShowBanner();
            EffectManager.Instance.StartPlay();
        }


        public void SetAdWaitEvent()
        {
            // Stops the previous countdown first, so calling this again restarts it from 10
            // seconds instead of running two loops.
            if (adWaitEvent != null)
            {
                StopCoroutine(adWaitEvent);
            }
            adWaitEvent = StartCoroutine(tanCuanScript.AdWaitEvent());
        }
        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="dict">透传参数</param>
        public void ShowRewardNormalV(Dictionary<string, string> dict = null)
        {
            // On Android, a ready ad is dispatched right away. Otherwise the state is driven by
            // isLoading. In the Windows editor, no ad runs and the reward request is sent
            // directly.
            Debug.Log("埋点信息：" + VideoInfo.videoPoint.ToString());
            if (Application.platform == RuntimePlatform.Android)
            {
                if (ABURewardVideoAd.isReady() && AdFunctionScript.rewardVideoAdLoadSuccess
                    && Singeton<AdFunctionScript>.Instance.isLoading == 2)
                {
                    Singeton<AdFunctionScript>.Instance.FunctionDispatch("reward_show");
                }
                else
                {
                    // A negative videoPoint makes the non-ready case do nothing on Android.
                    if (VideoInfo.videoPoint >= 0)
                    {
                        //视频加载参数 0 1 2
                        if (Singeton<AdFunctionScript>.Instance.isLoading == 0)
                        {
                            Singeton<AdFunctionScript>.Instance.isLoading = 1;
                            AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue);
                            SetAdWaitEvent();
                        } else if (Singeton<AdFunctionScript>.Instance.isLoading == 1) {
                            Debug.Log("稍等，广告还没有加载完成");
                            SetAdWaitEvent();
                        }
                        else
                        {
                            // For any other isLoading value, the readiness test is repeated. When
                            // it still fails, reward_express_v is dispatched instead of
                            // reward_show.
                            if (ABURewardVideoAd.isReady() && AdFunctionScript.rewardVideoAdLoadSuccess
                            && Singeton<AdFunctionScript>.Instance.isLoading == 2)
                            {
                                Singeton<AdFunctionScript>.Instance.FunctionDispatch("reward_show");
                            } else {
                                Singeton<AdFunctionScript>.Instance.FunctionDispatch("reward_express_v");
                            }
                        }
                    }
                }
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // Point 1 sends videoshan, and every other point sends giveWeathRedPacket with
                // empty id, aid and qid. This lets the editor exercise the reply handlers without
                // an ad.
                if (VideoInfo.videoPoint == 1)
                {
                    AndroidUnity.au.RequestServer("videoshan", MessageDefine.LookVideoGetTiLi);
                }
                else
                {
                    AndroidUnity.au.RequestServer("giveWeathRedPacket", MessageDefine.GiveWeathRedPacket, "id=&aid=&qid=", true);
                }
            }
        }

        void Start()
        {
        }
        void Update()
        {

        }
        private void OnEnable()
        {
            // Each handler registered here is removed in OnDisable with the same method, so
            // replies that arrive while this component is disabled are not handled by it.
            EventMsgMgr.RegisterEvent(MessageDefine.CheckVideoCount, CheckVideoCountCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.GiveWeathRedPacket, GiveWeathRedPacketCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.LookVideoGetTiLi, LookVideoGetTiLiCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.Clearance, ClearanceCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.AddPreEcpm, AddPreEcpmCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.SendTime, SendTimeCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.InsertGuangGaoEcpm, InsertGuangGaoEcpmCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.SetHongBao, SetHongBaoCallBack);
        }
        private void ClearanceCallBack(object[] objs)
        {
            // The first argument is read as the reply string. Its errcode picks one of three
            // paths: 0, the REQUEST_ENTER_ERROR_CODE value handed to MonitorRequest, or any other
            // code shown as a toast.
            string str = objs[0] as string;
            Debug.Log(str);
            Debug.Log("ClearanceCallBack:" + str.ToString());
            string errcode = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errcode);
            Debug.Log(errcode);
            if (int.Parse(errcode) == 0)
            {
                JsonData d = JsonOperation.GetJsonDataByKey(str, "user");
                if (d != null)
                {
                    GlobalOperate.SetUserInfo(d);
                }

                // After the user data is updated, the stored hongBaoId, aid and qid are sent under
                // MessageDefine.GiveWeathRedPacket, the id GiveWeathRedPacketCallBack is
                // registered for.
                AndroidUnity.au.RequestServer("giveWeathRedPacket", MessageDefine.GiveWeathRedPacket, "id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid, true);
                return;
            }
            else if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
            {
                AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            }
            else
            {
                string errmsg = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errmsg);

                ToastManager.Instance.ShowToast(errmsg);
            }
        }
        private void LookVideoGetTiLiCallBack(object[] objs)
        {
            string str = objs[0] as string;
            Debug.Log(str);
            Debug.Log("InsertGuangGaoEcpmCallBack:" + str.ToString());
            string errcode = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errcode);
            Debug.Log(errcode);

            // SetTiLiByPoint and SetClear run before errcode is read, so they happen on every
            // reply, failures included.
            GlobalOperate.SetTiLiByPoint();
            VideoInfo.SetClear();
            if (int.Parse(errcode) == 0)
            {
                JsonData d = JsonOperation.GetJsonDataByKey(str, "user");
                if (d != null)
                {
                    GlobalOperate.SetUserInfo(d);
                }
            }
            else if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
            {
                AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            }
            else
            {
                // Only errors other than REQUEST_ENTER_ERROR_CODE stop here. A 0 reply and an
                // enter error both continue to the reload and the +5 display below.
                SetMessageError(str);
                return;
            }

            // Setting isLoading to 1 and requesting getValue matches the reload that
            // GiveWeathRedPacketCallBack does after a reward.
            Singeton<AdFunctionScript>.Instance.isLoading = 1;
            AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue);
            SetShowXiaShowPanel("5", true);
            GlobalOperate.SetMainUIRefresh();
        }
        private void SetHongBaoCallBack(object[] objs)
        {
            // An empty argument array does nothing. A value below 10 calls SetShowXiaShowPanel
            // with "-1" and false: no panel text changes, but the Android banner and interstitial
            // steps still run. For example, "25" shows +25, while "9" or an empty value, which
            // becomes "0", shows nothing.
            if (objs.Length > 0)
            {
                Debug.Log("字符串的长度：" + objs.Length.ToString());
                string hb = objs[0] as string;
                if (string.IsNullOrEmpty(hb))
                {
                    hb = "0";
                }
                if (int.Parse(hb) < 10)
                {
                    this.SetShowXiaShowPanel("-1", false);
                    return;
                }
                this.SetShowXiaShowPanel(hb, true);
            }
        }
        private void InsertGuangGaoEcpmCallBack(object[] objs)
        {
            // Handles the result of the insertGuangGaoEcpm upload. A 0 errcode first checks
            // reward_status and then sends one reward request chosen by VideoInfo.GetVideoPoint;
            // other codes go to MonitorRequest or SetMessageError.
            string str = objs[0] as string;
            Debug.Log(str);
            Debug.Log("InsertGuangGaoEcpmCallBack:" + str.ToString());
            string errcode = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errcode);
            Debug.Log(errcode);
            if (int.Parse(errcode) == 0)
            {
                try
                {
                    // Exceptions from the two statistics requests are swallowed, so reward
                    // handling continues even if they throw.
                    AndroidUnity.au.RequestServer("makeUserStatistic");
                    AndroidUnity.au.RequestServer("setTudiLookVideo", "", "type=" + VideoInfo.video_point, true);
                }
                catch (Exception)
                {
                }
                Debug.Log("当前视频结束，埋点信息为VideoInfo.GetVideoPoint：" + VideoInfo.GetVideoPoint().ToString());
                String reward_status = JsonOperation.GetJsonData(str, "reward_status");
                // reward_status must be "1" or "-1". Any other value, such as "0", clears
                // VideoInfo, shows the toast, reloads the ad and returns before any reward
                // request.
                if(reward_status != "1" && reward_status != "-1")
                {
                    VideoInfo.SetClear();

                    ToastManager.Instance.ShowToast("请观看完整视频广告领取奖励");
                    Singeton<AdFunctionScript>.Instance.isLoading = 1;
                    AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue);
                    return;
                }
                if (VideoInfo.GetVideoPoint() == 0)
                {
                    // The per-user key is the user id followed by _QiPao. Math.Min caps the
                    // counter at 20, so 19 becomes 20 and 20 stays 20.
                    PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_QiPao", Math.Min(PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QiPao") + 1, 20));
                    string id = JsonOperation.GetJsonData(str, "id");
                    string is_low = JsonOperation.GetJsonData(str, "is_low");
                    // id and is_low are stored in VideoInfo before the request because the query
                    // string reads VideoInfo.hongBaoId.
                    VideoInfo.hongBaoId = id;
                    VideoInfo.is_low = is_low;
                    Debug.Log("上报信息：id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid);
                    GlobalOperate.SetTiLiByPoint();
                    AndroidUnity.au.RequestServer("giveWeathRedPacket", MessageDefine.GiveWeathRedPacket, "id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid, true);

                    Debug.Log("获取红包已发送！");
                }
                else if (VideoInfo.GetVideoPoint() == 1)
                {
                    GlobalOperate.SetTiLiByPoint();
                    AndroidUnity.au.RequestServer("videoshan", MessageDefine.LookVideoGetTiLi);
                }
                else if(VideoInfo.GetVideoPoint() == 2)
                {
                    string id = JsonOperation.GetJsonData(str, "id");
                    string is_low = JsonOperation.GetJsonData(str, "is_low");
                    VideoInfo.hongBaoId = id;
                    VideoInfo.is_low = is_low;
                    Debug.Log("上报信息：id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid);
                    GlobalOperate.SetTiLiByPoint();
                    AndroidUnity.au.RequestServer("giveWeathRedPacket", MessageDefine.GiveWeathRedPacket, "id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid, true);
                }
                else if (VideoInfo.GetVideoPoint() == (int)CallVideoSourceType.TYPE_DOCASH)
                {
                    EventMsgMgr.SendEvent(MessageDefine.TiXianPrerious);
                }
                else if (VideoInfo.GetVideoPoint() == 4)
                {
                    string id = JsonOperation.GetJsonData(str, "id");
                    string is_low = JsonOperation.GetJsonData(str, "is_low");
                    VideoInfo.hongBaoId = id;
                    VideoInfo.is_low = is_low;
                    Debug.Log("上报信息：id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid);
                    GlobalOperate.SetTiLiByPoint();
                    // Point 4 sends postSign with the sign_id from QianDaoPanel.instance and the
                    // new hongBaoId as eid.
                    AndroidUnity.au.RequestServer("postSign", MessageDefine.PostSign, "sign_id=" + QianDaoPanel.instance.sign_id + "&eid=" + VideoInfo.hongBaoId, true);

                    Debug.Log("获取红包已发送！");
                }
                //活动
                else if (VideoInfo.GetVideoPoint() == 5)
                {
                    string id = JsonOperation.GetJsonData(str, "id");
                    string is_low = JsonOperation.GetJsonData(str, "is_low");
                    VideoInfo.hongBaoId = id;
                    VideoInfo.is_low = is_low;
                    Debug.Log("上报信息：id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid);
                    GlobalOperate.SetTiLiByPoint();
                    // Points 5 to 9 all send giveWeathRedPacket, but each passes its own
                    // MessageDefine id instead of the GiveWeathRedPacket id registered in
                    // OnEnable.
                    AndroidUnity.au.RequestServer("giveWeathRedPacket", MessageDefine.GiveWeathRedPacketByXingYun, "id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid, true);

                    Debug.Log("获取红包已发送！");
                }
                //气泡奖励
                else if (VideoInfo.GetVideoPoint() == 6)
                {
                    string id = JsonOperation.GetJsonData(str, "id");
                    string is_low = JsonOperation.GetJsonData(str, "is_low");
                    VideoInfo.hongBaoId = id;
                    VideoInfo.is_low = is_low;
                    Debug.Log("上报信息：id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid);
                    GlobalOperate.SetTiLiByPoint();
                    AndroidUnity.au.RequestServer("giveWeathRedPacket", MessageDefine.GiveWeathRedPacketByMeiRiQiPao, "id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid, true);

                    Debug.Log("获取红包已发送！");
                }
                //通关奖励
                else if (VideoInfo.GetVideoPoint() == 7)
                {
                    string id = JsonOperation.GetJsonData(str, "id");
                    string is_low = JsonOperation.GetJsonData(str, "is_low");
                    VideoInfo.hongBaoId = id;
                    VideoInfo.is_low = is_low;
                    Debug.Log("上报信息：id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid);
                    GlobalOperate.SetTiLiByPoint();
                    AndroidUnity.au.RequestServer("giveWeathRedPacket", MessageDefine.GiveWeathRedPacketByGameOver, "id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid, true);

                    Debug.Log("获取红包已发送！");
                }
                else if (VideoInfo.GetVideoPoint() == 8)
                {
                    string id = JsonOperation.GetJsonData(str, "id");
                    string is_low = JsonOperation.GetJsonData(str, "is_low");
                    VideoInfo.hongBaoId = id;
                    VideoInfo.is_low = is_low;
                    Debug.Log("上报信息：id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid);
                    GlobalOperate.SetTiLiByPoint();
                    AndroidUnity.au.RequestServer("giveWeathRedPacket", MessageDefine.GiveWeathRedPacketByMeiRiXingYun, "id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid, true);

                    Debug.Log("获取红包已发送！");
                }
                else if (VideoInfo.GetVideoPoint() == 9)
                {
                    string id = JsonOperation.GetJsonData(str, "id");
                    string is_low = JsonOperation.GetJsonData(str, "is_low");
                    VideoInfo.hongBaoId = id;
                    VideoInfo.is_low = is_low;
                    Debug.Log("上报信息：id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid);
                    GlobalOperate.SetTiLiByPoint();
                    AndroidUnity.au.RequestServer("giveWeathRedPacket", MessageDefine.GiveWeathRedPacketByMeiRiQianDao, "id=" + VideoInfo.hongBaoId + "&aid=" + VideoInfo.aid + "&qid=" + VideoInfo.qid, true);

                    Debug.Log("获取红包已发送！");
                }
                else
                {
                    Debug.Log("未获取到视频埋点信息");
                }
                // SetMessageError runs on this success path too, after whichever branch ran. It
                // acts only on the time, popup and errmsg fields the reply carries.
                SetMessageError(str);
                return;
            }
            else if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
            {
                AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            }
            else
            {
                SetMessageError(str);
            }
        }
        private void SendTimeCallBack(object[] objs)
        {
            string str = objs[0] as string;
            Debug.Log(str);
            Debug.Log("SendTimeCallBack:" + str.ToString());
            string errcode = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errcode);
            Debug.Log(errcode);
            if (int.Parse(errcode) == 0)
            {
                // Builds the insertGuangGaoEcpm query from the static VideoInfo fields, joined
                // with "&" and with none after request_count. For example, it starts
                // video_point=2&ecpm=... when point 2 was set.
                StringBuilder s = new StringBuilder();
                s.Append("video_point=" + VideoInfo.video_point+"&");
                s.Append("ecpm=" + VideoInfo.ecpm + "&");
                s.Append("click=" + VideoInfo.isOnClick.ToString() + "&");
                s.Append("pkg=" + VideoInfo.pkg+"&");
                s.Append("is_jump="+ VideoInfo.is_jump.ToString() + "&");
                s.Append("reqBiddingType="+ VideoInfo.reqBiddingType+"&");
                s.Append("requestId="+VideoInfo.requestId+"&");
                s.Append("platformName="+VideoInfo.platformName+"&");
                s.Append("video_time=" + VideoInfo.video_time.ToString() + "&");
                s.Append("show_etime=" + VideoInfo.show_etime + "&");
                s.Append("id=" +VideoInfo.id + "&");
                s.Append("key=" + VideoInfo.key + "&");
                s.Append("aid=" + VideoInfo.aid + "&");
                s.Append("qid=" + VideoInfo.qid + "&");
                s.Append("reward_status=" + VideoInfo.rewardVerify + "&");
                s.Append("request_count=" + AdFunctionScript.request_server_count);
                Debug.Log("上报信息：" + s.ToString());
                // An empty video_point is only logged; the upload is still sent.
                if (string.IsNullOrEmpty(VideoInfo.video_point))
                {
                    Debug.Log("没有设置视频埋点信息");
                }
                AndroidUnity.au.RequestServer("insertGuangGaoEcpm", MessageDefine.InsertGuangGaoEcpm, s.ToString(), true);
                return;
            }
            else if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
            {
                AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            }
            else
            {
                string errmsg = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errmsg);

                ToastManager.Instance.ShowToast(errmsg);
            }
        }
        private void AddPreEcpmCallBack(object[] objs)
        {
            string str = objs[0] as string;
            Debug.Log(str);
            Debug.Log("AddPreEcpmCallBack:" + str.ToString());
            string errcode = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errcode);
            Debug.Log(errcode);
            if (int.Parse(errcode) == 0)
            {
                // VideoInfo.id is stored first because both the sendTime query here and the id
                // field of the later insertGuangGaoEcpm query read it.
                VideoInfo.id = JsonOperation.GetJsonData(str, "id");

                Debug.Log("上报信息：id=" + VideoInfo.id + "&show_stime=" + VideoInfo.show_stime);
                AndroidUnity.au.RequestServer("sendTime", MessageDefine.SendTime, "id=" + VideoInfo.id + "&show_stime=" + VideoInfo.show_stime, true);
                return;
            }
            else if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
            {
                AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            }
            else
            {
                string errmsg = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errmsg);

                ToastManager.Instance.ShowToast(errmsg);
            }
        }

        public void RequestGetCheckVideoCount()
        {
            // The md5 value from GetSignMd5Str is the only parameter. The
            // MessageDefine.CheckVideoCount id matches CheckVideoCountCallBack.
            string s = "md5=" + AndroidUnity.au.GetSignMd5Str();
            Debug.Log("触发了获取次数：" + s);
            AndroidUnity.au.RequestServer("checkVideoCount", MessageDefine.CheckVideoCount, s, true);
        }
        public void RequestGiveWeathRedPacket()
        {
        }

        private void OnDisable()
        {
            // Each removal matches one registration in OnEnable, so re-enabling registers each
            // handler only once.
            EventMsgMgr.RemoveEvent(MessageDefine.CheckVideoCount, CheckVideoCountCallBack);
            EventMsgMgr.RemoveEvent(MessageDefine.GiveWeathRedPacket, GiveWeathRedPacketCallBack);
            EventMsgMgr.RemoveEvent(MessageDefine.LookVideoGetTiLi, LookVideoGetTiLiCallBack);
            EventMsgMgr.RemoveEvent(MessageDefine.Clearance, ClearanceCallBack);
            EventMsgMgr.RemoveEvent(MessageDefine.AddPreEcpm, AddPreEcpmCallBack);
            EventMsgMgr.RemoveEvent(MessageDefine.SendTime, SendTimeCallBack);
            EventMsgMgr.RemoveEvent(MessageDefine.InsertGuangGaoEcpm, InsertGuangGaoEcpmCallBack);
            EventMsgMgr.RemoveEvent(MessageDefine.SetHongBao, SetHongBaoCallBack);
        }
        private void OnDestroy()
        {

        }
        private void GiveWeathRedPacketCallBack(object[] objs)
        {
            string str = objs[0] as string;
            Debug.Log(str);
            Debug.Log("GiveWeathRedPacketCallBack:" + str.ToString());
            string errcode = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errcode);
            Debug.Log(errcode);
            if (int.Parse(errcode) == 0)
            {
                // On success, VideoInfo is cleared and the ad is reloaded before the reply's
                // hongbao value is used; a missing value becomes "0".
                VideoInfo.SetClear();
                Debug.Log("获取视频红包成功!");
                Singeton<AdFunctionScript>.Instance.isLoading = 1;
                AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue);
                string hb = JsonOperation.GetJsonData(str, "hongbao");
                if (string.IsNullOrEmpty(hb))
                {
                    hb = "0";
                }
                string is_show_tanchuang = JsonOperation.GetJsonData(str, "pop_withdrawal");
                Debug.Log("获取视频红包成功!" + is_show_tanchuang);
                // A value of "-1" skips this step. bool.Parse accepts only true or false ignoring
                // case, so a value such as "1" throws, and the catch just logs it. A true value
                // opens panel 6 only if the PlayerPrefs entry is still empty, then marks it "1".
                if (is_show_tanchuang != "-1")
                {
                    try
                    {
                        if (bool.Parse(is_show_tanchuang))
                        {
                            // The PlayerPrefs key is the result of GetUserData for "id_" plus the
                            // channel, not that literal string.
                            if (string.IsNullOrEmpty(PlayerPrefs.GetString(GlobalOperate.GetUserData("id_" + AndroidUnity.au.GetChanl()))))
                            {
                                PlayerPrefs.SetString(GlobalOperate.GetUserData("id_" + AndroidUnity.au.GetChanl()), "1");
                                this.SetTanCuan6();
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        Debug.Log("转换出错!" + is_show_tanchuang);
                    }
                }
                Debug.Log("获取视频红包成功!" + hb);
                JsonData d = JsonOperation.GetJsonDataByKey(str, "user");
                
                // The SetHongBao event carries hb to SetHongBaoCallBack, which decides whether the
                // open panel shows its second state. The event is sent before the user data below
                // is applied.
                EventMsgMgr.SendEvent(MessageDefine.SetHongBao, hb);
                if (d != null)
                {
                    GlobalOperate.SetUserInfo(d);
                    GlobalOperate.SetMainUIRefresh();    
                }
                return;
            }
            else if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
            {
                AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            }
            else
            {
                // A failed reward also clears VideoInfo and reloads the ad, so the next click
                // starts fresh.
                VideoInfo.SetClear();
                Singeton<AdFunctionScript>.Instance.isLoading = 1;
                AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue);
                SetMessageError(str);
            }
        }
        public void SetMessageError(string js)
        {
            Debug.Log("SetMessageError处理前:" + js.ToString());
            int timeCD = 0;
            // A time other than "-1" is stored as guanggao_jiange_cd_t and parsed for the
            // ban_video popup. CheckVideoCountCallBack resets the same key to "0" on success.
            string time = JsonOperation.GetJsonData(js, "time");
            if (time != "-1")
            {
                GlobalOperate.SetUserData("guanggao_jiange_cd_t", time);
                timeCD = int.Parse(time);
            }

            string errmsg = JsonOperation.GetJsonData(js, GlobalValue.s_Msg_errmsg);

            string popup = JsonOperation.GetJsonData(js, "popup");
            // A popup value of "-1" means only the toast is shown. A recognised popup replaces the
            // toast, and an unrecognised one falls back to it. An empty errmsg shows no toast on
            // either path.
            if (popup == "-1")
            {
                if (!string.IsNullOrEmpty(errmsg))
                {
                    ToastManager.Instance.ShowToast(errmsg);
                }
            }
            else
            {
                if (this.SetTanCuanByError(popup, timeCD) == false)
                {
                    if (!string.IsNullOrEmpty(errmsg))
                    {
                        ToastManager.Instance.ShowToast(errmsg);
                    }
                }
            }
            Debug.Log("SetMessageError处理后:" + popup);
        }

        public bool SetTanCuanByError(string popup, int t = 0)
        {
            // Maps three popup values to the three ThreeLevelPanel panels, and only ban_video
            // receives the cooldown time. A null or unknown value returns false so that the caller
            // shows the toast instead.
            if (popup != null)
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
                }
            }
            return false;
        }

        private void CheckVideoCountCallBack(object[] objs)
        {
            string str = objs[0] as string;
            Debug.Log(str);
            Debug.Log("CheckVideoCountCallBack:" + str.ToString());
            string errcode = JsonOperation.GetJsonData(str, GlobalValue.s_Msg_errcode);
            Debug.Log(errcode);
            if (int.Parse(errcode) == 0)
            {
                //视频广告冷却cd归0
                GlobalOperate.SetUserData("guanggao_jiange_cd_t", "0");
                GlobalOperate.SetUserData("show_qq", JsonOperation.GetJsonData(str, GlobalValue.s_Msg_show_qq));
                GlobalOperate.SetUserData("qq_group", JsonOperation.GetJsonData(str, GlobalValue.s_Msg_qq_group));
                var showQQ = GlobalOperate.GetUserData("show_qq");
                // The show_qq value is stored and then read back for int.Parse, so a non-numeric
                // value throws here before ShowRewardNormalV. Only 1 calls ShowQQEnter; other
                // non-zero values do nothing.
                int showQQType = int.Parse(showQQ);
                if (showQQType != 0)
                {
                    switch (showQQType)
                    {
                        case 1:
                            GlobalOperate.UIMainPanel.GetComponent<UIMainPanel>().ShowQQEnter();
                                break;
                    }
                }
                // Reached only on success. Errors go to MonitorRequest or SetMessageError, and no
                // ad is started.
                ShowRewardNormalV();
                return;
            }
            else if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
            {
                AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            }
            else
            {
                SetMessageError(str);
            }
        }
    }
}
