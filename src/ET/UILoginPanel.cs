/*
 * Drives the login screen: consent to the user agreement and privacy policy, a version check
 * against a server-supplied APK address, a permission check, and a hand-off to Android for login.
 * Awake resolves child objects by fixed paths, wires the NGUI and uGUI click handlers and the
 * server-message events, then hides the busy mask. Start decides whether the first-run consent
 * dialog appears, using a PlayerPrefs marker and the channel. A login click sends a server request
 * unless GetIsPut is true. The reply handler either opens the update panel or calls
 * SetReadlyLogin, which checks permissions and starts the Android login with the mask and progress
 * bar shown.
 */
using ET;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ByteDance.Union;
namespace ET
{
public class UILoginPanel : MonoBehaviour
{
    /// <summary>
    /// These public fields are overwritten in Awake by transform.Find, so inspector assignments are
    /// replaced. A renamed child makes Find return null and the GetComponent call throw.
    /// </summary>
    public UIButton WXLogin;
    public UIToggle XieYiCheck;
    public UIButton YongHuXieYi;
    public UIButton YinSiZhengChe;
    public UniWebView xywbView;
    public GameObject xyPanel;
    public UnityEngine.UI.Button xyDontAgreeBtn;
    public UnityEngine.UI.Button xyAgreeBtn;
    public UniWebView yswbView;
    public GameObject ysPanel;
    public UnityEngine.UI.Button ysDontAgreeBtn;
    public UnityEngine.UI.Button ysAgreeBtn;
    public UIProgressBar pBar;
    public GameObject xieYiDialog;
    /// <summary>
    /// Holds the running progress tween so SetProgressBar can kill it before starting another.
    /// </summary>
    private TweenerCore<float, float, FloatOptions> tweener;
    void Awake()
    {
        WXLogin = transform.Find("WXLogin").GetComponent<UIButton>();
        XieYiCheck = transform.Find("XieYiCheck").GetComponent<UIToggle>();
        YongHuXieYi = transform.Find("YongHuXieYi").GetComponent<UIButton>();
        YinSiZhengChe = transform.Find("YinSiZhengChe").GetComponent<UIButton>();
        xyPanel = transform.Find("XieYiPanel").gameObject;
        xywbView = transform.Find("XieYiPanel/UniWebView").GetComponent<UniWebView>();
        xyDontAgreeBtn = transform.Find("XieYiPanel/Canvas/Image/DontAgreeBtn").gameObject.GetComponent<UnityEngine.UI.Button>();
        xyAgreeBtn = transform.Find("XieYiPanel/Canvas/Image/AgreeBtn").gameObject.GetComponent<UnityEngine.UI.Button>();
        ysPanel = transform.Find("YinSiPanel").gameObject;
        yswbView = transform.Find("YinSiPanel/UniWebView").GetComponent<UniWebView>();
        ysDontAgreeBtn = transform.Find("YinSiPanel/Canvas/Image/DontAgreeBtn").gameObject.GetComponent<UnityEngine.UI.Button>();
        ysAgreeBtn = transform.Find("YinSiPanel/Canvas/Image/AgreeBtn").gameObject.GetComponent<UnityEngine.UI.Button>();
        pBar = transform.Find("ProgressBar").gameObject.GetComponent<UIProgressBar>();
        xieYiDialog= transform.Find("XieYiDilog").gameObject;
        pBar.gameObject.SetActive(false);
        WXLogin.gameObject.SetActive(true);

        // The consent dialog's agree, decline and two reading buttons. The reading buttons open
        // the same panels as the main screen's links.
        UIEventListener.Get(xieYiDialog.transform.Find("XieYiCheLue/AgreeBtn").gameObject).onClick = AgreeeOnClick;
        UIEventListener.Get(xieYiDialog.transform.Find("XieYiCheLue/DontAgreeBtn").gameObject).onClick = DontAgreeeOnClick;
        UIEventListener.Get(xieYiDialog.transform.Find("XieYiCheLue/YongHuBtn").gameObject).onClick = YongHuOnClick;
        UIEventListener.Get(xieYiDialog.transform.Find("XieYiCheLue/YinSiBtn").gameObject).onClick = YinSiOnClick;

        UIEventListener.Get(WXLogin.gameObject).onClick = WXLoginOnClick;
        UIEventListener.Get(XieYiCheck.gameObject).onClick = XieYiCheckOnClick;
        UIEventListener.Get(YinSiZhengChe.gameObject).onClick = YinSiZhengCheOnClick;
        UIEventListener.Get(YongHuXieYi.gameObject).onClick = YongHuXieYiOnClick;

        // Reset before OnCheckStatusChange is attached in the next line.
        XieYiCheck.value = false;
        EventDelegate.Add(XieYiCheck.onChange, OnCheckStatusChange);
        // The decline buttons inside both document panels quit the application. The agree buttons
        // only close their panel.
        xyDontAgreeBtn.onClick.AddListener(() => { XYCloseOnClick(); });
        ysDontAgreeBtn.onClick.AddListener(() => { YSCloseOnClick(); });
        xyAgreeBtn.onClick.AddListener(() => { XYAgreeClick(); });
        ysAgreeBtn.onClick.AddListener(() => { YSAgreeClick(); });

        // Registered in Awake and removed in OnDestroy, so the handlers stay attached while the
        // object is inactive.
        EventMsgMgr.RegisterEvent(MessageDefine.GetUserChanel, GetUserChanelCallBack);
        EventMsgMgr.RegisterEvent(MessageDefine.GetUpdateBaoDownAddress, GetUpdateBaoDownAddressCallBack);

        SetMaskUI(false);
    }

    private void GetUpdateBaoDownAddressCallBack(object[] objs)
    {
        // objs[0] is expected to be the JSON reply. errcode is parsed outside the try block, so a
        // missing or non-numeric errcode throws out of this handler.
        string jsonStr = objs[0] as string;
        Debug.Log(jsonStr);
        Debug.Log("GetUpdateBaoDownAddressCallBack:" + jsonStr.ToString());
        string errcode = JsonOperation.GetJsonData(jsonStr, "errcode");
        Debug.Log(errcode);
        if (int.Parse(errcode) == 0)
        {
            string url = JsonOperation.GetJsonData(jsonStr, "value");
            if (!string.IsNullOrEmpty(url) && url.EndsWith(".apk"))
            {
                string urlInfo = url;
                // Keeps the text after the last "/", then after the last "_", then drops ".apk".
                // For example, ".../game_1.2.3.apk" becomes "game_1.2.3.apk", then "1.2.3.apk",
                // then "1.2.3". If no "/" or "_" exists, LastIndexOf returns -1 and the whole
                // string is kept.
                urlInfo = urlInfo.Substring(urlInfo.LastIndexOf("/") + 1, urlInfo.Length - urlInfo.LastIndexOf("/") - 1);
                urlInfo = urlInfo.Substring(urlInfo.LastIndexOf("_") + 1, urlInfo.Length - urlInfo.LastIndexOf("_") - 1);
                urlInfo = urlInfo.Replace(".apk","");
                Debug.Log(urlInfo);
                try
                {
                    // A version with fewer than three numeric parts throws inside the try, which
                    // shows the version-error toast and stops the login.
                    string[] versionStr = urlInfo.Split('.');
                    int a0 = int.Parse(versionStr[0]);
                    int a1 = int.Parse(versionStr[1]);
                    int a2 = int.Parse(versionStr[2]);

                    string androidVersion = AndroidUnity.au.GetVersion();
                    Debug.Log(androidVersion);
                    string[] androidVersionStr = androidVersion.Split('.');
                    int b0 = int.Parse(androidVersionStr[0]);
                    int b1 = int.Parse(androidVersionStr[1]);
                    int b2 = int.Parse(androidVersionStr[2]);

                    Debug.Log(url);
                    //需要大更新
                    if ((a0 > b0) ||
                    (a0 == b0 && a1 > b1) ||
                     (a0 == b0 && a1 == b1 && a2 > b2))
                    {
                        Debug.Log("需要更新");
                        transform.Find("UpdateGamePanel").GetComponent<UpdateGamePanel>().ShowUpdateUI(url);
                    }
                    else
                    {
                        // SetReadlyLogin runs inside the try, so any exception it throws is also
                        // reported as the version-error toast.
                        SetReadlyLogin();
                    }  
                }
                catch (System.Exception)
                {
                    ToastManager.Instance.ShowToast("版本信息获取错误！");
                }    
            }
            else
            {
                // An empty URL, or one not ending in ".apk", skips the version comparison and
                // proceeds to login.
                SetReadlyLogin();
            }
        }
        else
        {
            string errmsg = JsonOperation.GetJsonData(jsonStr, "errmsg");
            ToastManager.Instance.ShowToast(errmsg);
        }
    }
    /// <summary>
    /// Needs the consent toggle. Permission is granted on Android when GetIsPut is true or the Java
    /// GetIsPermissions call returns true, and always on iPhone. On any other platform isPermission
    /// stays false, so the else branch asks Android to check permissions.
    /// </summary>
    public void SetReadlyLogin() { 
        if (XieYiCheck.value)
        {
            bool isPermission = false;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (AndroidUnity.au.GetIsPut())
                {
                    isPermission = true;
                }
                else
                {
                    Debug.Log("XieYiCheck.valueXieYiCheck.valueXieYiCheck.valueXieYiCheck.value的值2：");
                    isPermission = AndroidUnity.au.GetAndroidJO().CallStatic<bool>("GetIsPermissions");
                }
                    
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                isPermission = true;
            }
            if (isPermission)
            {
                SetMaskUI(true);
                // SetMaskUI(true) has just reset pBar to 0, so the bar tweens from 0 to 0.15 over
                // 0.2 s on the panel GlobalOperate.UILoginPanel refers to.
                GlobalOperate.UILoginPanel.GetComponent<UILoginPanel>().SetProgressBar(0.15f, 0.2f);
                Debug.Log("UnityCallAndroid1");
                AndroidUnity au = GameObject.Find("UI Root").gameObject.GetComponent<AndroidUnity>();
                Debug.Log("UnityCallAndroid1" + au.ToString());
                au.UnityCallAndroid("UnityCallAndroid", "VXLogin", "xxxx");
                Debug.Log("UnityCallAndroid1");
            }
            else {
                AndroidUnity.au.GetAndroidJO().CallStatic("CheckPermissions", true);
            }
        }
        else
        {
            ToastManager.Instance.ShowToast("请查看并同意用户协议和隐私政策！");
        }
    }
    /// <summary>
    /// An empty "YongHuXieYi" preference means consent was never given, so the dialog is shown with
    /// the toggle off. Once the marker is set, the dialog stays hidden. The toggle is pre-ticked
    /// except for the "toutiao" channel or when GetIsPut is true, where it must be ticked again
    /// each launch.
    /// </summary>
    public void SetXieYiDialog()
    {
        
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("YongHuXieYi")))
        {
            XieYiCheck.value = false;
            xieYiDialog.gameObject.SetActive(true);
        }
        else
        {
            if (AndroidUnity.au.GetChanl() == "toutiao" || AndroidUnity.au.GetIsPut())
            {
                XieYiCheck.value = false;
                xieYiDialog.gameObject.SetActive(false);
            }
            else
            {
                XieYiCheck.value = true;
                xieYiDialog.gameObject.SetActive(false);
            }
            
        }
    }
    /// <summary>
    /// Uses the same channel rule as SetXieYiDialog, then stores the marker. Any non-empty value
    /// works, because SetXieYiDialog only tests for emptiness.
    /// </summary>
    public void AgreeeOnClick(GameObject go) {
        if (AndroidUnity.au.GetChanl() == "toutiao" || AndroidUnity.au.GetIsPut())
        {
            XieYiCheck.value = false;
            xieYiDialog.gameObject.SetActive(false);
        }
        else
        {
            XieYiCheck.value = true;
            xieYiDialog.gameObject.SetActive(false);
        }  
        PlayerPrefs.SetString("YongHuXieYi", "Agreee");
    }
    public void DontAgreeeOnClick(GameObject go)
    {
        Debug.Log("不同意协议");
        Application.Quit();
    }
    public void YongHuOnClick(GameObject go)
    {
        
        YongHuXieYiOnClick(go);
    }
    public void YinSiOnClick(GameObject go)
    {
        
        YinSiZhengCheOnClick(go);
    }
    /// <summary>
    /// Mask and progress bar are shown together and the login button hidden while busy. The bar
    /// value is reset only when showing.
    /// </summary>
    public void SetMaskUI(bool flag) {
        Debug.Log("SetMaskUI");
        transform.Find("Mask").gameObject.SetActive(flag);
        if (flag)
        {
            pBar.value = 0f;
        }
        pBar.gameObject.SetActive(flag);
        WXLogin.gameObject.SetActive(!flag);
    }
    /// <summary>
    /// Kill(false) stops the old tween without completing it. The new tween's getter reads
    /// pBar.value at start, so the bar continues from where it stopped toward f, linearly over t
    /// seconds (0.5 by default).
    /// </summary>
    public void SetProgressBar(float f, float t = 0.5f)
    {
        if (tweener != null)
            tweener.Kill(false);
        tweener = DOTween.To(() => pBar.value, (value) => pBar.value = value, f, t)
                              .SetEase(Ease.Linear)
                              .OnComplete(() =>
                              {

                              });
    }

    void YSAgreeClick()
    {
        ysPanel.gameObject.SetActive(false);
    }
    void XYAgreeClick()
    {
        xyPanel.gameObject.SetActive(false);
    }
    void XYCloseOnClick()
    {
        Application.Quit();
    }
    void YSCloseOnClick()
    {
        Application.Quit();
    }
    void YinSiZhengCheOnClick(GameObject go)
    {
        ysPanel.gameObject.SetActive(true);
    }
    void YongHuXieYiOnClick(GameObject go)
    {
        xyPanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Runs through the toggle's onChange. Ticking it on Android, when GetIsPut is false, asks for
    /// permissions before login is pressed.
    /// </summary>
    void OnCheckStatusChange()
    {
        if (XieYiCheck.value) {
            Debug.Log("XieYiCheck.valueXieYiCheck.valueXieYiCheck.valueXieYiCheck.value的值：" + XieYiCheck.value.ToString());
            if (Application.platform == RuntimePlatform.Android && !AndroidUnity.au.GetIsPut())
            {
                AndroidUnity.au.GetAndroidJO().CallStatic("CheckPermissions");

            }
        }
    }
    void XieYiCheckOnClick(GameObject go) { 
        
    }
    void GetUserChanelCallBack(object[] objs)
    {

    }
    public void WXLoginOnClick0(GameObject go)
    {

    }
    public void WXLoginOnClick1(GameObject go)
    {
    }
    public void WXLoginOnClick2(GameObject go)
    {
    }
    public void WXLoginOnClick3(GameObject go)
    {
        // Each of these handlers forwards a fixed command key to the AdFunctionScript singleton's
        // FunctionDispatch.
        Singeton<AdFunctionScript>.Instance.FunctionDispatch("reward_normal_v");
    }
    public void WXLoginOnClick4(GameObject go)
    {
    }
    public void WXLoginOnClick5(GameObject go)
    {
        Singeton<AdFunctionScript>.Instance.FunctionDispatch("fullscreen_express_v");
    }
    public void WXLoginOnClick6(GameObject go)
    {
        Singeton<AdFunctionScript>.Instance.FunctionDispatch("fullscreen_normal_v");
    }
    public void WXLoginOnClick7(GameObject go)
    {
        Singeton<AdFunctionScript>.Instance.FunctionDispatch("fullscreen_show");
    }
    public void WXLoginOnClick8(GameObject go)
    {
        Singeton<AdFunctionScript>.Instance.FunctionDispatch("interstitial_load");
    }
    public void WXLoginOnClick9(GameObject go)
    {
        Singeton<AdFunctionScript>.Instance.FunctionDispatch("interstitial_show");
    }
    public void WXLoginOnClick10(GameObject go)
    {
        Singeton<AdFunctionScript>.Instance.FunctionDispatch("splash_normal_load");
    }
    public void WXLoginOnClick11(GameObject go)
    {
        Singeton<AdFunctionScript>.Instance.FunctionDispatch("splash_show");
    }
    public void WXLoginOnClick12(GameObject go)
    {
        Singeton<AdFunctionScript>.Instance.FunctionDispatch("banner_load_show");
    }
    public void WXLoginOnClick(GameObject go) {
        // When GlobalOperate.SetIsCanBtn returns false, the click is dropped before any check.
        if (!GlobalOperate.SetIsCanBtn()) {
            return;
        }
        if (XieYiCheck.value)
        {
            if (AndroidUnity.au.GetIsPut())
            {
                SetReadlyLogin();
            }
            else
            {
                // The reply arrives as the GetUpdateBaoDownAddress event handled by
                // GetUpdateBaoDownAddressCallBack. The channel is sent as the channel_id query
                // value.
                AndroidUnity.au.RequestServer("getUpdataBaoDownAddress",
                    MessageDefine.GetUpdateBaoDownAddress, "channel_id=" + AndroidUnity.au.GetChanl(), true);
            }
            
        }
        else
        {
            ToastManager.Instance.ShowToast("请查看并同意用户协议和隐私政策！");
        }
    }
    /// <summary>
    /// Returns at once when GetIsPut is true. A granted value of "0" shows the permission toast,
    /// and a non-numeric value throws from int.Parse. Otherwise it rechecks GetIsPermissions, then
    /// runs the same mask, progress and Android login steps as SetReadlyLogin.
    /// </summary>
    public void AndroidCallBackByWXLogin(string granted) {
        
        if (AndroidUnity.au.GetIsPut())
        {
            return;
        }
        if (int.Parse(granted) == 0) {
            ToastManager.Instance.ShowToast("应用需要相应的权限，否则无法正常使用！");
            return ;
        }
        Debug.Log("XieYiCheck.valueXieYiCheck.valueXieYiCheck.valueXieYiCheck.value的值5：");
        bool isPermission = AndroidUnity.au.GetAndroidJO().CallStatic<bool>("GetIsPermissions");
        Debug.Log("XieYiCheck.valueXieYiCheck.valueXieYiCheck.valueXieYiCheck.value的值6：");
        if (!isPermission)
        {
            Debug.Log("XieYiCheck.valueXieYiCheck.valueXieYiCheck.valueXieYiCheck.value的值7：");
            ToastManager.Instance.ShowToast("应用需要相应的权限，否则无法正常使用！");   
            return;
        }
        SetMaskUI(true);
        GlobalOperate.UILoginPanel.GetComponent<UILoginPanel>().SetProgressBar(0.15f, 0.2f);
        
        Debug.Log("UnityCallAndroid1");
        AndroidUnity au = GameObject.Find("UI Root").gameObject.GetComponent<AndroidUnity>();
        Debug.Log("UnityCallAndroid1" + au.ToString());
        au.UnityCallAndroid("UnityCallAndroid", "VXLogin", "xxxx");
        Debug.Log("UnityCallAndroid1");
    }
    void Start()
    {
        // The same channel reset is repeated inside SetXieYiDialog, which then sets the toggle and
        // the dialog's visibility.
        if (AndroidUnity.au.GetChanl() == "toutiao" || AndroidUnity.au.GetIsPut())
        {
            XieYiCheck.value = false;
        }
        SetXieYiDialog();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable() {

    }
    void OnDisable() {

    }
    private void OnDestroy()
    {
        // Detaches the two handlers added in Awake, using the same keys and methods.
        EventMsgMgr.RemoveEvent(MessageDefine.GetUserChanel, GetUserChanelCallBack);
        EventMsgMgr.RemoveEvent(MessageDefine.GetUpdateBaoDownAddress, GetUpdateBaoDownAddressCallBack);
    }
}
}
