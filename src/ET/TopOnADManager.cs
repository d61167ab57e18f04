/*
 * Connects a set of ad-related string keys to handlers on EventMsgMgr while the component is
 * enabled, and detaches them when it is disabled. Awake publishes the instance through the static
 * adManager field. Each handler takes the object[] payload, ignores it and writes two log lines.
 * The public Load, IsReady and Show methods for each ad kind have no body here, so calling them
 * has no effect.
 */
using UnityEngine;
using ET;


namespace ET
{
    public class TopOnADManager : MonoBehaviour
    {
        public bool sdkIsInit;
       
        /// <summary>
        /// Assigned in Awake and never cleared, so it is null before any instance wakes. With
        /// several instances it points at whichever woke last.
        /// </summary>
        public static TopOnADManager adManager = null;

        private void Awake()
        {
            adManager = this;
        }

        // Registered while enabled; OnDisable removes them again
        void OnEnable()
        {
            // Each key and method here has a matching RemoveEvent in OnDisable, so renaming a key
            // or handler means changing both places.
            EventMsgMgr.RegisterEvent("ADInitSDK",ADInitSDKCallBack);
            EventMsgMgr.RegisterEvent("ADBanner",ADBannerCallBack);
            EventMsgMgr.RegisterEvent("ADInsteritial",ADInsteritialCallBack);
            EventMsgMgr.RegisterEvent("ADNativeBanner",ADNativeBannerCallBack);
            EventMsgMgr.RegisterEvent("ADVideo", ADVideoCallBack);
            EventMsgMgr.RegisterEvent("ADNative", ADNativeCallBack);
        }
        /// <summary>
        /// The payload array is never read, so handlers behave the same for null, empty or filled
        /// arguments.
        /// </summary>
        private void ADInitSDKCallBack(object[] objs)
        {
            
            Debug.Log("SDKInit1");
            Debug.Log("SDKInit2");
        }

        private void ADNativeBannerCallBack(object[] objs)
        {
            Debug.Log("开始ADNativeBannerCallBack1");
            
            Debug.Log("开始ADNativeBannerCallBack2");
        }
        private void ADVideoCallBack(object[] objs)
        {
            Debug.Log("ADVideoCallBack1");
            Debug.Log("ADVideoCallBack2");
        }
        private void ADNativeCallBack(object[] objs)
        {
            Debug.Log("ADNativeCallBack1");
            Debug.Log("ADNativeCallBack2");
        }

        private void ADInsteritialCallBack(object[] objs)
        {
            Debug.Log("ADInsteritialCallBack1");
            Debug.Log("ADInsteritialCallBack12");
        }
        private void ADBannerCallBack(object[] objs)
        {
            Debug.Log("ADBannerCallBack1");
            Debug.Log("ADBannerCallBack2");
        }
        /// <summary>
        /// Detaches all six pairs added in OnEnable, in a different order. Every key and method
        /// must match its registration.
        /// </summary>
        private void OnDisable()
        {
            EventMsgMgr.RemoveEvent("ADBanner", ADBannerCallBack);
            EventMsgMgr.RemoveEvent("ADInsteritial", ADInsteritialCallBack);
            EventMsgMgr.RemoveEvent("ADNativeBanner", ADNativeBannerCallBack);
            EventMsgMgr.RemoveEvent("ADVideo", ADVideoCallBack);
            EventMsgMgr.RemoveEvent("ADNative", ADNativeCallBack);
            EventMsgMgr.RemoveEvent("ADInitSDK",ADInitSDKCallBack);
        }

        private void Update()
        {
        }
        //gdpr
        public void LoadGdprPage()
        {
            
        }
        public void LoadNative()
        {
        }
        public void IsReadyNative()
        {
        }
        public void ShowNative()
        {
        }
        //视频
        public void LoadVideo()
        {
        }
        public void IsReadyVideo()
        {
        }
        public void ShowVideo()
        {
        }
        //横幅
        public void LoadBanner()
        {
        }
        public void IsReadyBanner()
        {
        }
        public void ShowBanner()
        {
        }
        //插屏
        public void LoadIntersitial()
        {
        }
        public void IsReadyIntersitial()
        {
        }
        public void ShowIntersitial()
        {
        }
        public void LoadNativeBanner()
        {
        }
        public void IsReadyNativeBanner()
        {
        }
        public void ShowNativeBanner()
        {
        }
    }
}
