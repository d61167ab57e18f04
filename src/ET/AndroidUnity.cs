/*
 * The game's bridge to the phone's Java side and to the game server, on "UI Root". RequestServer
 * sends a request with the player's token in a coroutine and hands the reply text to the
 * handlers of msgId (EventMsgMgr). The Get* helpers ask the Java class on Android and answer
 * defaults elsewhere. The Java side answers the WeChat sign-in through WXLoginCallBack.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using ByteDance.Union;

namespace ET
{
    public class AndroidUnity : MonoBehaviour
    {
        public static AndroidUnity au;

        public enum RequestPageStatus
        {
            REQUEST_ENTER_ERROR_CODE = 60001, //登录已失效
        }

        void Awake()
        {
            au = this;
        }

        /// <summary>
        /// Sends param plus token=&lt;player token&gt; to serverName + method: as a form body when
        /// isPost, else as the query string. A network error is logged; otherwise, when msgId is
        /// not empty, the reply text goes to EventMsgMgr.SendEvent(msgId, text).
        /// </summary>
        public void RequestServer(string method, string msgId = "", string param = "", bool isPost = false)
        {
            StartCoroutine(Request(method, msgId, param, isPost));
        }

        IEnumerator Request(string method, string msgId, string param, bool isPost)
        {
            string data = (string.IsNullOrEmpty(param) ? "" : param + "&") + "token=" + GlobalOperate.GetUserData("token");
            string url = GlobalOperate.serverName + method;
            using (UnityWebRequest uwr = isPost ? UnityWebRequest.Post(url, data) : UnityWebRequest.Get(url + "?" + data))
            {
                yield return uwr.SendWebRequest();
                if (uwr.isNetworkError)
                {
                    Debug.LogError("RequestServer " + method + ": " + uwr.error);
                }
                else if (!string.IsNullOrEmpty(msgId))
                {
                    EventMsgMgr.SendEvent(msgId, uwr.downloadHandler.text);
                }
            }
        }

        public AndroidJavaClass GetAndroidJO()
        {
            return new AndroidJavaClass("com.unity3d.player.AndroidUnity");
        }

        /// <summary>
        /// Review build: the money features are hidden.
        /// </summary>
        public bool GetIsPut()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return GetAndroidJO().CallStatic<bool>("GetIsPut");
            }
            return false;
        }

        public string GetChanl()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return GetAndroidJO().CallStatic<string>("GetChanl");
            }
            return "";
        }

        public string GetVersion()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return GetAndroidJO().CallStatic<string>("GetVersion");
            }
            return Application.version;
        }

        public string GetSignMd5Str()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return GetAndroidJO().CallStatic<string>("GetSignMd5Str");
            }
            return "";
        }

        public void UnityCallAndroid(string method, string a, string b)
        {
            GetAndroidJO().CallStatic(method, a, b);
        }

        /// <summary>
        /// A reply with errcode 60001 (the sign-in is no longer valid): logs it and shows its errmsg.
        /// </summary>
        public void MonitorRequest(string json, string serverName)
        {
            Debug.Log("MonitorRequest " + serverName + ": " + json);
            ToastManager.Instance.ShowToast(JsonOperation.GetJsonData(json, GlobalValue.s_Msg_errmsg));
        }

        /// <summary>
        /// Called by the Java side with the WeChat sign-in code; GlobalOperate handles the reply.
        /// </summary>
        public void WXLoginCallBack(string code)
        {
            RequestServer("wxLogin", MessageDefine.WXLogin, "code=" + code + "&channel_id=" + GetChanl(), true);
        }
    }
}
