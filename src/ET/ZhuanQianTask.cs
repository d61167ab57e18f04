/*
 * Drives one earning-task card. SetDicInfo stores a task record; OnEnable then writes the name and
 * reward to the labels and downloads the icon. The go button launches the task's partner offer
 * through an Android static call. Callers must call SetDicInfo before enabling the card, because
 * OnDisable clears every field and OnEnable shows nothing while dic is null.
 */
using ByteDance.Union;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;

namespace ET
{
    public class ZhuanQianTask : MonoBehaviour
    {
        public Dictionary<string, string> dic;
        public UITexture touxiang;
        public UIButton qianWanggBtn;
        public UILabel label1;
        public UILabel label2;
        public string msg = "";
        public string id;
        public string icon;
        public string nameTitle;
        public string desc;
        public string amount;
        public string type;
        public string link;
        public string channel_id;
        public string createtime;



        private void Awake()
        {
            touxiang = transform.Find("TaskIcon").GetComponent<UITexture>();
            qianWanggBtn = transform.Find("QianWangBtn").GetComponent<UIButton>();
            Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx---");
            label1 = transform.Find("Label1").GetComponent<UILabel>();
            Debug.Log("-------------------------------");
            Debug.Log(label1);
            label2 = transform.Find("Label2").GetComponent<UILabel>();
            UIEventListener.Get(qianWanggBtn.gameObject).onClick = QianWangOnClick;
        }

        // Use this for initialization
        void Start()
        {
            Debug.Log("StartStartStartStartStartStart");
        }
        /// <summary>
        /// msg is unescaped with no null check, so it must not be null. name, desc and amount are
        /// unescaped and become empty strings when missing. The other fields stay null when their
        /// key is absent.
        /// </summary>
        public void SetDicInfo(Dictionary<string, string> dic, string msg)
        {
            this.dic = dic;
            this.msg = Regex.Unescape(msg);
            dic.TryGetValue("id", out id);
            dic.TryGetValue("icon", out icon);
            dic.TryGetValue("name", out nameTitle);

            Debug.Log(nameTitle);
            nameTitle = nameTitle != null ? Regex.Unescape(nameTitle) : "";
            dic.TryGetValue("desc", out desc);
            desc = desc != null ? Regex.Unescape(desc) : "";
            dic.TryGetValue("amount", out amount);
            amount = amount != null ? Regex.Unescape(amount) : "";
            dic.TryGetValue("type", out type);
            dic.TryGetValue("link", out link);
            dic.TryGetValue("channel_id", out channel_id);
            dic.TryGetValue("createtime", out createtime);
        }
        /// <summary>
        /// Does nothing for an empty icon URL. The request is disposed when the using block ends.
        /// On an HTTP or network error the icon keeps its current texture.
        /// </summary>
        public IEnumerator SetTouXiang()
        {
            string url = icon;
            if (!string.IsNullOrEmpty(url))
            {
                using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(url))
                {
                    yield return uwr.SendWebRequest();
                    if (uwr.isDone)
                    {
                        if (uwr.isHttpError || uwr.isNetworkError)
                        {

                            Debug.Log("任务的头像加载出错");
                        }
                        else
                        {
                            touxiang.mainTexture = DownloadHandlerTexture.GetContent(uwr);
                        }
                    }
                    else
                    {
                        Debug.Log("任务的头像的链接错误");
                    }
                }
            }
        }
        /// <summary>
        /// Must run while the card is active, since StartCoroutine cannot start on an inactive
        /// object.
        /// </summary>
        public void SetUIInfo()
        {
            StartCoroutine(SetTouXiang());
        }
        private void OnEnable()
        {
            if (dic != null)
            {
                Debug.Log(label1);
                label1.text = nameTitle;
                label2.text = amount;
                SetUIInfo();
            }
        }
        /// <summary>
        /// Because every field is cleared here, a card re-enabled without a new SetDicInfo call
        /// leaves its labels and icon as they were.
        /// </summary>
        private void OnDisable()
        {
            dic = null;
            msg = null;
            id = null;
            icon = null;
            nameTitle = null;
            desc = null;
            amount = null;
            type = null;
            link = null;
            channel_id = null;
            createtime = null;
        }
        /// <summary>
        /// Clicks are dropped whenever GlobalOperate.SetIsCanBtn returns false.
        /// </summary>
        private void QianWangOnClick(GameObject go)
        {

            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            Debug.Log("TODO是入SDK");
            // A test channel or an empty channel id only shows the task message and launches
            // nothing.
            if (channel_id == "ceshi" || channel_id == "")
            {

                ToastManager.Instance.ShowToast(msg);
                return;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                string methodName = "ZhuanQianCallAndroid"; //AndroidUnity类中的一个方法。
                try
                {
                    // Any result other than "0" from the Java side shows the task message. Any
                    // exception from the call shows a fixed not-available toast instead.
                    if (AndroidUnity.au.GetAndroidJO().CallStatic<string>(methodName, channel_id) != "0")
                    {
                        ToastManager.Instance.ShowToast(msg);
                    }
                }
                catch (System.Exception)
                {
                    ByteDance.Union.ToastManager.Instance.ShowToast("该任务尚未实装，请联系游戏GM。");
                }
            }
            else
            {
                // Outside Android the click only writes a log line.
                Debug.Log("Editer暂未开放");
            }
        }
        // Update is called once per frame
        void Update()
        {

        }
    }
}
