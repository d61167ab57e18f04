/*
 * Runs the XianShi task list panel. Awake caches its labels and buttons, collects ten item slots
 * and hides them, and binds the clicks. Each enable registers GetMissionListCallBack for
 * MessageDefine.GetMissionList, requests the list, hides the banner and may schedule an
 * interstitial. The callback fills the balance label and up to ten slots through
 * ZhuanQianTask.SetDicInfo, and OnDisable removes the handler and shows the banner again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ET
{
    public class XianShiPanel : MonoBehaviour
    {
        public UILabel money;
        public UIButton closeBtn;
        public UIButton tiXianBtn;
        public UIButton refreshBtn;

        public List<GameObject> goList;
        void Awake()
        {
            money = transform.Find("XianShiTask/Panel1/Label").gameObject.GetComponent<UILabel>();
            closeBtn = transform.Find("XianShiTask/Panel1/CloseBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn = transform.Find("XianShiTask/Panel1/TiXianBtn").gameObject.GetComponent<UIButton>();
            refreshBtn = transform.Find("XianShiTask/Panel1/RefreshBtn").gameObject.GetComponent<UIButton>();

            goList = new List<GameObject>();
            // Slots are named _item1 to _item10, so goList[0] is _item1 and mission i fills
            // goList[i].
            for (int i = 1; i < 11; i++)
            {
                GameObject p = transform.Find("XianShiTask/Group/Scroll View/Grid/_item" + i.ToString()).gameObject;
                p.SetActive(false);
                goList.Add(p);
            }


            UIEventListener.Get(closeBtn.gameObject).onClick = CloseBtnOnClick;
            UIEventListener.Get(tiXianBtn.gameObject).onClick = TiXianBtnOnClick;
            UIEventListener.Get(refreshBtn.gameObject).onClick = RefreshBtnOnClick;
        }

        /// <summary>
        /// SetActive(false) triggers OnDisable, which also calls ShowBanner and
        /// ShowHideADView(false, true).
        /// </summary>
        private void CloseBtnOnClick(GameObject go)
        {
            if(gameObject.activeSelf)
            {
                gameObject.SetActive(false);
                GlobalOperate.ShowHideADView(false, true);
                BannerAdMng.ShowBanner();
            }
        }

        /// <summary>
        /// Hides this panel, which runs OnDisable, then opens the sibling TiXianPanel found through
        /// the parent.
        /// </summary>
        private void TiXianBtnOnClick(GameObject go)
        {
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            gameObject.SetActive(false);
            GameObject tixianPanel = transform.parent.Find("TiXianPanel").gameObject;
            if (!tixianPanel.activeSelf)
            {
                tixianPanel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The reply arrives through GetMissionListCallBack, which is registered only while the
        /// panel is enabled.
        /// </summary>
        private void RefreshBtnOnClick(GameObject go)
        {
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            AndroidUnity.au.RequestServer("getMissionList", MessageDefine.GetMissionList, "", true);
        }
        void Start()
        {

        }

        void Update()
        {

        }

        /// <summary>
        /// Range(1, 100) on ints yields 1 to 99, and the ad is shown when the roll exceeds
        /// videoInsertRate, so a higher rate means fewer ads. A rate of 30 shows it on rolls 31 to
        /// 99, 69 chances in 99. A rate of 99 or more never shows it, and an empty rate counts as 0
        /// and always shows it.
        /// </summary>
        public void SetShowAdByRate()
        {
            string rate = GlobalOperate.GetUserData("videoInsertRate");
            if (string.IsNullOrEmpty(rate))
            {
                rate = "0";
            }
            int ratenum = int.Parse(rate);
            int randomNum = UnityEngine.Random.Range(1, 100);
            Debug.Log("SetShowAdByRate：设定概率为" + rate + "实际获取的概率为：" + randomNum.ToString());
            if(randomNum>ratenum)
            {
                StartCoroutine(ShowAd());
            }
        }


        /// <summary>
        /// Waits videoInsertTime seconds (1 when empty) and then shows the interstitial. As a
        /// coroutine on this panel, it is cancelled if the panel closes before the delay ends.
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

        private void OnEnable()
        {
            AndroidUnity.au.RequestServer("uploadLog", "", "log=打开限时任务界面", true);
            // Registered before the request is sent, so the handler is in place when the reply is
            // dispatched.
            EventMsgMgr.RegisterEvent(MessageDefine.GetMissionList, GetMissionListCallBack);
            AndroidUnity.au.RequestServer("getMissionList", MessageDefine.GetMissionList, "", true);
            
            BannerAdMng.CloseBanner();
            GlobalOperate.ShowHideADView(true, true);
            Debug.Log(" BannerAdMng.CloseBanner()   011");
            SetShowAdByRate();
            GlobalOperate.SetUIID(transform.Find("XianShiTask/PlayerID").GetComponent<UILabel>());
        }

        /// <summary>
        /// objs[0] is the JSON reply, and each mission entry is read with the nine listed fields.
        /// Slots past missionlist.Count are hidden, and missions beyond the tenth get no slot.
        /// </summary>
        private void GetMissionListCallBack(object[] objs)
        {
            string str = objs[0] as string;
            Debug.Log(str);
            List<Dictionary<string, string>> missionlist = JsonOperation.GetJsonDataForArray(str, "mission",new string[] { "id" , "icon", "name", "desc", "amount", "type", "link","channel_id","createtime"});
            string balance = JsonOperation.GetJsonData(str, "balance");
            string msg = JsonOperation.GetJsonData(str, "msg");
            Debug.Log("获取到试玩任务数据1");
            Debug.Log(balance);
            Debug.Log(missionlist.Count.ToString() + "个");
            Debug.Log("获取到试玩任务数据2");
            money.text = balance.ToString();
            for (int i =0;i< goList.Count;i++)
            {
                if(i<missionlist.Count)
                {
                    goList[i].GetComponent<ZhuanQianTask>().SetDicInfo(missionlist[i], msg);
                    goList[i].SetActive(true);
                }
                else
                {
                    goList[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Pairs with OnEnable: it removes the handler registered there and restores the banner and
        /// ad view.
        /// </summary>
        private void OnDisable()
        {
            AndroidUnity.au.RequestServer("uploadLog", "", "log=关闭限时任务界面", true);
            EventMsgMgr.RemoveEvent(MessageDefine.GetMissionList, GetMissionListCallBack);
            BannerAdMng.ShowBanner();
            GlobalOperate.ShowHideADView(false, true);
        }

        private void OnDestroy()
        {

        }

    }
}
