/*
 * Shows the player's cash-out history each time the panel is enabled. OnEnable subscribes to the
 * Cashlog message and asks the server for the log. CashlogCallBack turns the JSON reply into rows,
 * reusing cloned row objects kept in items. On Android, enabling swaps the banner for another ad
 * view and may schedule an interstitial; OnDisable unsubscribes and restores the banner, so the
 * two must stay paired.
 */
using static ET.AndroidUnity;
using ByteDance.Union;
using System.Collections.Generic;
using UnityEngine;

namespace ET
{
    public class TiXianRecordPanel : MonoBehaviour
    {
        public GameObject _item;
        /// <summary>
        /// Row pool, grown by cloning _item and never shrunk; surplus rows are hidden instead.
        /// </summary>
        public List<GameObject> items;
        public UIButton closeBtn;
        public UILabel noRecord;
        public GameObject grid;

        private void Awake()
        {
            _item = transform.Find("Scroll View/Grid/_item").gameObject;
            closeBtn = transform.Find("CloseBtn").gameObject.GetComponent<UIButton>();
            noRecord = transform.Find("Scroll View/Label").gameObject.GetComponent<UILabel>();
            grid = transform.Find("Scroll View/Grid").gameObject;
            UIEventListener.Get(closeBtn.gameObject).onClick = CloseOnClick;
        }

        /// <summary>
        /// Deactivating the panel triggers OnDisable, which unsubscribes and restores the banner.
        /// </summary>
        private void CloseOnClick(GameObject go)
        {
            if (gameObject.activeSelf)
            {
                au.RequestServer("uploadLog", "", "log=关闭了提现记录按钮", true);
                this.gameObject.SetActive(false);
            }
        }
        // Use this for initialization
        void Start()
        {

        }



        // Update is called once per frame
        void Update()
        {

        }
        private void OnEnable()
        {
            // Subscribing comes before the request so the handler is in place before the reply can
            // be dispatched.
            EventMsgMgr.RegisterEvent(MessageDefine.Cashlog, CashlogCallBack);
            au.RequestServer("cashlog", MessageDefine.Cashlog, "", true);
            if (Application.platform == RuntimePlatform.Android)
            {
                BannerAdMng.CloseBanner();
                GlobalOperate.ShowHideADView(true, true);
                Debug.Log(" BannerAdMng.CloseBanner()   012");
                SetShowAdByRate();
            }
            GlobalOperate.SetUIID(transform.Find("PlayerID").GetComponent<UILabel>());
        }
        /// <summary>
        /// An empty videoInsertRate counts as 0. Random.Range with ints excludes 100, so the roll
        /// is 1..99. With rate 30 the ad is scheduled on rolls 31 to 99; with 0 it is always
        /// scheduled, and with 99 or more it never is.
        /// </summary>
        public void SetShowAdByRate()
        {
            string rate = GlobalOperate.GetUserData("videoInsertRate");
            if (string.IsNullOrEmpty(rate))
            {
                rate = "0";
            }
            int rateNum = int.Parse(rate);
            int randomNum = Random.Range(1, 100);
            Debug.Log("SetShowAdByRate：设定概率为" + rate + "实际获取的概率为：" + randomNum);
            if (randomNum > rateNum)
            {
                StartCoroutine(ShowAd());
            }
        }

        /// <summary>
        /// Waits videoInsertTime seconds, or 1 if that value is unset, before showing the ad. The
        /// coroutine stops if the panel is deactivated first.
        /// </summary>
        private System.Collections.IEnumerator ShowAd()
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
        /// objs[0] is the raw JSON reply. errcode 0 fills the list, 60001 hands the reply to
        /// au.MonitorRequest, and any other code shows errmsg plus the code in a toast. A missing
        /// or non-numeric errcode makes int.Parse throw.
        /// </summary>
        private void CashlogCallBack(params object[] objs)
        {
            string data = objs[0] as string;

            Debug.Log(data);
            Debug.Log("获取到提现记录数据");
            string errorcode = JsonOperation.GetJsonData(data, "errcode");

            Debug.Log(errorcode);

            if (int.Parse(errorcode) == 0)
            {
                Debug.Log("TODO提现记录列表");
                List<Dictionary<string, string>> dics = JsonOperation.GetJsonDataForArray(data, "data", "types", "uid", "money", "time", "status");

                // An empty or missing list hides the grid and shows the no-record label instead.
                if (dics == null || dics.Count <= 0)
                {
                    grid.gameObject.SetActive(false);
                    noRecord.gameObject.SetActive(true);
                    return;
                }
                grid.gameObject.SetActive(true);
                noRecord.gameObject.SetActive(false);

                if (items == null)
                {
                    items = new List<GameObject>();
                }
                // Grows the pool to the record count. With 2 pooled rows and 5 records, n is 2 and
                // the loop clones 3 more.
                if (items.Count < dics.Count)
                {
                    int n = items.Count;
                    for (int i = 0, length = dics.Count; i < length - n; i++)
                    {
                        GameObject item = NGUITools.AddChild(grid.gameObject, _item);
                        items.Add(item);
                    }
                }
                // The records are shown last first: the reply's last record fills the first row.
                dics.Reverse();
                for (int i = 0; i < items.Count; i++)
                {
                    if (i < dics.Count)
                    {

                        // "wx" and "zhifubao" map to their display names, and anything else gets
                        // an unknown-method label. Status 0, 1 and 2 map to in review, succeeded
                        // and failed; any other value gets an error label.
                        items[i].transform.Find("Label1").GetComponent<UILabel>().text = dics[i]["types"] == "wx" ? "微信" : (dics[i]["types"] == "zhifubao" ? "支付宝" : "未知支付方式");
                        items[i].transform.Find("Label2").GetComponent<UILabel>().text = dics[i]["uid"];
                        items[i].transform.Find("Label3").GetComponent<UILabel>().text = dics[i]["money"] + "元";
                        items[i].transform.Find("Label4").GetComponent<UILabel>().text = dics[i]["time"];
                        items[i].transform.Find("Label5").GetComponent<UILabel>().text = dics[i]["status"] == "0" ? "审核中" : (dics[i]["status"] == "1" ? "提现成功" : (dics[i]["status"] == "2" ? "提现失败" : "提现错误"));

                        items[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        // Rows beyond the record count are hidden rather than destroyed. For
                        // example, with 5 pooled rows and 3 records, rows 3 and 4 are hidden.
                        items[i].gameObject.SetActive(false);
                    }
                }
                // Lays out the rows now and also flags the grid to lay them out again on its next
                // update.
                grid.GetComponent<UIGrid>().Reposition();
                grid.GetComponent<UIGrid>().repositionNow = true;
            }
            else if (int.Parse(errorcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
            {
                au.MonitorRequest(data, GlobalOperate.serverName);
            }
            else
            {
                string errormsg = JsonOperation.GetJsonData(data, "errmsg");
                ToastManager.Instance.ShowToast(errormsg + "Errcode:" + errorcode);
            }
        }
        private void OnDisable()
        {
            EventMsgMgr.RemoveEvent(MessageDefine.Cashlog, CashlogCallBack);
            if (Application.platform == RuntimePlatform.Android)
            {
                GlobalOperate.ShowHideADView(false, true);

                BannerAdMng.ShowBanner();
            }
        }
    }
}
