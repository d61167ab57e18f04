/*
 * Runs a profile panel. Awake finds child widgets by fixed hierarchy paths, takes the music and
 * sound AudioSources from under the scene's UI Root, wires the click and toggle callbacks, and
 * stores the instance in the static infoScript. Each time the panel is enabled, SetInfo refills
 * the avatar, id and nickname from GlobalOperate user data, and the panel subscribes to
 * MessageDefine.ZhuXiao, dropping that subscription when disabled. The ZhuXiao confirm button
 * sends a server request, and its reply comes back through that event. SetShowAdByRate and ShowAd
 * schedule an interstitial after a random draw and a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using ET;
using static ET.UILoginPanel;
using ByteDance.Union;

public class InfoPanelScript : MonoBehaviour
{
    /// <summary>
    /// 头像
    /// </summary>
    public UITexture info_Icon;
    /// <summary>
    /// 昵称
    /// </summary>
    public UILabel info_NickName;
    /// <summary>
    /// 玩家id
    /// </summary>
    public UILabel info_PlayerID;
    /// <summary>
    /// 音乐开关
    /// </summary>
    public UIToggle toggleMusic;
    /// <summary>
    /// 音效开关
    /// </summary>
    public UIToggle toggleSound;
    /// <summary>
    /// 音乐的AudioSource控件
    /// </summary>
    public AudioSource audioMusic;
    /// <summary>
    /// 音效的AudioSource控件
    /// </summary>
    public AudioSource audioSound;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public UIButton closeBtn;
    /// <summary>
    /// 脚本指针
    /// </summary>
    public static InfoPanelScript infoScript;

    /// <summary>
    /// 用户协议按钮
    /// </summary>
    public GameObject yongHuBtn;
    /// <summary>
    /// 隐私政策按钮
    /// </summary>
    public GameObject yinSiBtn;
    /// <summary>
    /// 注销账号按钮
    /// </summary>
    public GameObject zhuXiaoBtn;
    /// <summary>
    /// 注销账号确定按钮
    /// </summary>
    public GameObject zhuXiaoConfirmBtn;
    /// <summary>
    /// 注销账号取消按钮
    /// </summary>
    public GameObject zhuXiaoCancelBtn;

    public static float volume = 1f;

    /// <summary>
    /// Every lookup uses a fixed path, so renaming or moving a child makes Find return null and the
    /// following GetComponent or gameObject access throws. The two AudioSources live outside this
    /// panel under UI Root, so volume changes made here affect the whole scene.
    /// </summary>
    void Awake()
    {
        Debug.Log("个人中心开始");
        closeBtn = transform.Find("Panel/CloseBtn").GetComponent<UIButton>();
        info_Icon = transform.Find("Panel/IconFrame/Icon").GetComponent<UITexture>();
        info_NickName = transform.Find("Panel/NickName").GetComponent<UILabel>();
        info_PlayerID = transform.Find("Panel/PlayerID").GetComponent<UILabel>();
        toggleMusic = transform.Find("Panel/MusicToggle").GetComponent<UIToggle>();
        toggleSound = transform.Find("Panel/SoundToggle").GetComponent<UIToggle>();
        audioMusic = GameObject.Find("UI Root").transform.Find("Global/AudioSourceMusic").GetComponent<AudioSource>();
        audioSound = GameObject.Find("UI Root").transform.Find("Global/AudioSourceSound").GetComponent<AudioSource>();
        yongHuBtn = transform.Find("Panel/YongHuXieYi").gameObject;
        yinSiBtn = transform.Find("Panel/YinSiZhengChe").gameObject;
        zhuXiaoBtn = transform.Find("Panel/ZhuXiaoBtn").gameObject;
        zhuXiaoConfirmBtn = transform.Find("Panel/ZhuXiaoPanel/Panel/ConfirmBtn").gameObject;
        zhuXiaoCancelBtn = transform.Find("Panel/ZhuXiaoPanel/Panel/CancelBtn").gameObject;

        //确认协议
        transform.Find("Panel/XieYiPanel/Canvas/Image/AgreeBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            transform.Find("Panel/XieYiPanel").gameObject.SetActive(false);
        });

        //确认隐私政策
        transform.Find("Panel/YinSiPanel/Canvas/Image/AgreeBtn").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            transform.Find("Panel/YinSiPanel").gameObject.SetActive(false);
        });

        // UIEventListener.Get hands back the listener on that object, and onClick is assigned with
        // =, so each line replaces any handler already set there instead of adding one.
        UIEventListener.Get(closeBtn.gameObject).onClick = CloseOnClick;
        UIEventListener.Get(yongHuBtn.gameObject).onClick = YongHuOnClick;
        UIEventListener.Get(yinSiBtn.gameObject).onClick = YinSiOnClick;
        UIEventListener.Get(zhuXiaoBtn.gameObject).onClick = ZhuXiaoOnClick;
        UIEventListener.Get(zhuXiaoConfirmBtn.gameObject).onClick = ZhuXiaoConfirmOnClick;
        UIEventListener.Get(zhuXiaoCancelBtn.gameObject).onClick = ZhuXiaoCancelOnClick;
        EventDelegate.Add(toggleMusic.onChange, new EventDelegate.Callback(MusicToggleEvent));
        EventDelegate.Add(toggleSound.onChange, new EventDelegate.Callback(SoundToggleEvent));
        // Stored only after all wiring is done, so code that reaches the panel through infoScript
        // gets a set-up instance; a second instance running Awake would overwrite it.
        infoScript = this;
        Debug.Log("个人中心结束");
    }
    /// <summary>
    /// 注销界面的取消按钮
    /// </summary>
    /// <param name="obj"></param>
    void ZhuXiaoCancelOnClick(GameObject obj)
    {
        // Only hides the confirmation sub-panel; no request is sent.
        transform.Find("Panel/ZhuXiaoPanel").gameObject.SetActive(false);
    }
    /// <summary>
    /// 注销界面的确定按钮
    /// </summary>
    /// <param name="obj"></param>
    void ZhuXiaoConfirmOnClick(GameObject obj)
    {
        //登出游戏
        ET.AndroidUnity.au.RequestServer("sendUserOff", MessageDefine.ZhuXiao, "", true);
    }
    /// <summary>
    /// 注销按钮
    /// </summary>
    /// <param name="obj"></param>
    void ZhuXiaoOnClick(GameObject obj)
    {
        // Shows the confirmation sub-panel only; the server request waits for the confirm button,
        // and SetInfo hides this sub-panel again on every enable.
        transform.Find("Panel/ZhuXiaoPanel").gameObject.SetActive(true);
    }
    /// <summary>
    /// 用户协议按钮事件
    /// </summary>
    /// <param name="obj"></param>
    void YongHuOnClick(GameObject obj)
    {
        transform.Find("Panel/XieYiPanel").gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐私政策按钮事件
    /// </summary>
    /// <param name="obj"></param>
    void YinSiOnClick(GameObject obj)
    {
        transform.Find("Panel/YinSiPanel").gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭按钮事件
    /// </summary>
    /// <param name="obj"></param>
    void CloseOnClick(GameObject obj)
    {
        // Both the inner Panel and the root are hidden; the next OnEnable calls SetInfo, which
        // turns the inner Panel back on.
        gameObject.transform.Find("Panel").gameObject.SetActive(false);
        gameObject.SetActive(false);
        MainGameUI.instance.SetCorResume();
    }
    /// <summary>
    /// 音乐开关事件
    /// </summary>
    public void MusicToggleEvent()
    {
        // Toggle value false gives volume 0.5 and value true gives 0, each with its own label
        // text. The volume is set outright, so any other level on the shared AudioSource is
        // overwritten.
        if (toggleMusic.value == false)
        {
            audioMusic.volume = 0.5f;
            transform.Find("Panel/MusicToggle/Label").GetComponent<UILabel>().text = "开启";
        }
        else
        {
            audioMusic.volume = 0;
            transform.Find("Panel/MusicToggle/Label").GetComponent<UILabel>().text = "关闭";
        }
    }
    /// <summary>
    /// 音效开关事件
    /// </summary>
    public void SoundToggleEvent()
    {
        // Same pairing as MusicToggleEvent, applied to the sound-effect AudioSource and its label.
        if (toggleSound.value == false)
        {
            audioSound.volume = 0.5f;
            transform.Find("Panel/SoundToggle/Label").GetComponent<UILabel>().text = "开启";
        }
        else
        {
            audioSound.volume = 0;
            transform.Find("Panel/SoundToggle/Label").GetComponent<UILabel>().text = "关闭";
        }
    }

    private void Start()
    {
        // Scales the agreement and privacy images by SetSceneSize.scale in x and y, keeping z at
        // 1; Start runs once, so a later scale change is not applied here.
        transform.Find("Panel/XieYiPanel/Canvas/Image").GetComponent<RectTransform>().localScale = new Vector3(SetSceneSize.scale, SetSceneSize.scale, 1);
        transform.Find("Panel/YinSiPanel/Canvas/Image").GetComponent<RectTransform>().localScale = new Vector3(SetSceneSize.scale, SetSceneSize.scale, 1);
    }
    void OnEnable()
    {
        // Runs on every activation so the shown data follows the current user; the registration is
        // paired with the removal in OnDisable so no callback stays attached to a hidden panel.
        SetInfo();
        EventMsgMgr.RegisterEvent(MessageDefine.ZhuXiao, ZhuXiaoCallBack);
    }

    void OnDisable()
    {
        EventMsgMgr.RemoveEvent(MessageDefine.ZhuXiao, ZhuXiaoCallBack);
    }

    /// <summary>
    /// 注销账户
    /// </summary>
    /// <param name="objs"></param>
    void ZhuXiaoCallBack(params object[] objs)
    {
        //登出返回的状态
        string msg = objs[0] as string;
        // objs[0] is taken as the JSON reply text; a non-string argument gives null here.
        Debug.Log(msg);
        //返回的数据
        Debug.Log("ZhuXiaoCallBack:" + msg);
        // int.Parse throws if errcode is missing or not numeric, so neither branch runs then. Zero
        // means success; any other value shows the reply's errmsg as a toast.
        string errorCode = JsonOperation.GetJsonData(msg, "errcode");
        Debug.Log(errorCode);
        if (int.Parse(errorCode) == 0)
        {
            //清空所有必要数据
            PlayerPrefs.DeleteAll();
            GlobalOperate.ClearUserData();
            // Stored prefs and in-memory user data are cleared before the panels are swapped.
            // Hiding this object runs OnDisable, which removes the ZhuXiao subscription while this
            // callback is still running.
            gameObject.SetActive(false);
            GlobalOperate.UILoginPanel.gameObject.SetActive(true);
            GlobalOperate.UIMainPanel.gameObject.SetActive(false);
            // Login state and the login mask are reset before the ad coroutines are stopped and
            // the game setup is run again.
            GlobalOperate.isLogin = false;
            GlobalOperate.UILoginPanel.GetComponent<UILoginPanel>().SetMaskUI(false);
            //停腾讯广告
            MainGameUI.instance.SetCorStop();
            //从新轮训弹广告
            MainGameUI.instance.SetGameInit();
        }
        else
        {
            string msgData = JsonOperation.GetJsonData(msg, "errmsg");
            ToastManager.Instance.ShowToast(msgData);
        }
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    public void SetInfo()
    {
        //设置头像
        StartCoroutine(SetTouXiang());
        // The avatar download only starts here, while id and nickname are set at once, so the
        // previous texture stays visible until the download ends.
        info_PlayerID.text = GlobalOperate.GetUserData("id");
        info_NickName.text = GlobalOperate.GetUserData("nickname");
        
        gameObject.transform.Find("Panel").gameObject.SetActive(true);
        Debug.Log(" BannerAdMng.CloseBanner()   001");
        //取消确认按钮界面
        transform.Find("Panel/ZhuXiaoPanel").gameObject.SetActive(false);
    }

    /// <summary>
    /// 这个设置是根据概率，来控制插屏广告的展示
    /// </summary>
    public void SetShowAdByRate()
    {
        // An empty rate counts as 0, and non-numeric text makes int.Parse throw. With int
        // arguments Random.Range excludes the upper bound, so randomNum runs from 1 to 99. For
        // example, rate 90 lets only 91 to 99 pass, 9 draws in 99; rate 0 lets every draw pass; 99
        // or more lets none pass.
        string rate = GlobalOperate.GetUserData("videoInsertRate");
        if (string.IsNullOrEmpty(rate))
        {
            rate = "0";
        }
        int adRate = int.Parse(rate);
        int randomNum = UnityEngine.Random.Range(1, 100);
        Debug.Log("SetShowAdByRate：设定概率为" + rate + "实际获取的概率为：" + randomNum);
        //如果在 0至100，概率范围的随机数里，想90以上展示的话
        if (randomNum > adRate)
        {
            StartCoroutine(ShowAd());
        }
    }

    IEnumerator ShowAd()
    {
        // videoInsertTime is the delay in seconds, 1 when empty; float.Parse throws on non-numeric
        // text. The coroutine runs on this MonoBehaviour, so deactivating the panel before the
        // wait ends cancels the ad. WaitForSeconds uses scaled time.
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

    //设置头像
    public IEnumerator SetTouXiang()
    {
        // An empty avatar value leaves the icon unchanged. After the yield on SendWebRequest, the
        // HTTP and network error flags decide the outcome, and only a response with neither flag
        // set replaces the icon. The using block disposes the request when the coroutine leaves
        // it.
        string url = GlobalOperate.GetUserData("avatar");
        if (!string.IsNullOrEmpty(url))
        {
            using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(url))
            {
                yield return uwr.SendWebRequest();
                if (uwr.isDone)
                {
                    if (uwr.isHttpError || uwr.isNetworkError)
                    {
                        Debug.Log("头像加载出错");
                    }
                    else
                    {
                        Texture texture = DownloadHandlerTexture.GetContent(uwr);
                        info_Icon.mainTexture = texture;
                    }

                }
                else
                {
                    Debug.Log("头像的链接错误");
                }

            }
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
}

/// <summary>
/// Holds an integer x/y pair; the constructor sets both fields, and since they stay public they can
/// be changed afterwards.
/// </summary>
public class GameData
{
    public int x;
    public int y;

    public GameData(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
