/*
 * Runs the header panel on the main screen. Awake finds each widget by its child path under
 * "Panel", stores this component in the static instance, and wires four click handlers. The Set
 * methods fill the labels from one of two sources, chosen by AndroidUnity.au.GetIsPut(): local
 * PlayerPrefs keys when it returns true, GlobalOperate user data when it returns false. The click
 * handlers pass GlobalOperate.SetIsCanBtn, send a log line through RequestServer, open a panel and
 * call MainGameUI.instance.SetCorPause. SetTouXiang is a coroutine that downloads the avatar
 * texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
using ET;

/// <summary>
/// Both indexes default to -1 rather than 0, so an unset entry can be told apart from a real index
/// 0.
/// </summary>
public class GoodsData
{
    public bool isFind;
    public int atlasIndex = -1;
    public int spriteIndex = -1;
}
/// <summary>
/// All four fields default to -1 rather than 0, so an unset value can be told apart from a real 0.
/// </summary>
public class DingDang
{
    public int altasIndex = -1;
    public int spriteIndex = -1;
    public int total = -1;
    public int count = -1;
}
public class MainInfoPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned only at the end of Awake, so it stays null until every child lookup there has
    /// succeeded.
    /// </summary>
    public static MainInfoPanel instance;

    public GameObject panel;
    
    /// <summary>
    /// 头像
    /// </summary>
    public UIButton iconFrame;
    public UITexture wxIcon;
    
    /// <summary>
    /// 红包
    /// </summary>
    public GameObject money1;
    public UISprite sprite1;
    public UILabel label1;
    public UIButton tiXianBtn1;
    /// <summary>
    /// 视频钻石
    /// </summary>
    public GameObject money2;
    public UISprite sprite2;
    public UILabel label2;
    public UIButton tiXianBtn2;
    
    /// <summary>
    /// voltage
    /// </summary>
    public GameObject pow;
    public UILabel label_pow;
    public UIButton addPowBtn;
    
    /// <summary>
    /// lv
    /// </summary>
    public UILabel lvLabel;
    public UILabel playerID;

    private void Awake()
    {
        // Each lookup assumes the child path exists. transform.Find returns null for a missing
        // path, and the .gameObject access then throws, which ends Awake before instance is set
        // and before any handler is wired.
        panel = transform.Find("Panel").gameObject;
        iconFrame = transform.Find("Panel/IconFrame").gameObject.GetComponent<UIButton>();
        wxIcon = transform.Find("Panel/IconFrame/Icon").gameObject.GetComponent<UITexture>();
        /// <summary>
        /// 红包
        /// </summary>
        money1 = transform.Find("Panel/Money1").gameObject;
        sprite1 = transform.Find("Panel/Money1/Sprite").gameObject.GetComponent<UISprite>();
        label1 = transform.Find("Panel/Money1/Label").gameObject.GetComponent<UILabel>();
        tiXianBtn1 = transform.Find("Panel/Money1/TiXianBtn").gameObject.GetComponent<UIButton>();

        Debug.Log("1");
        /// <summary>
        /// 视频钻石
        /// </summary>
        money2 = transform.Find("Panel/Money2").gameObject;
        sprite2 = transform.Find("Panel/Money2/Sprite").gameObject.GetComponent<UISprite>();
        label2 = transform.Find("Panel/Money2/Label").gameObject.GetComponent<UILabel>();
        tiXianBtn2 = transform.Find("Panel/Money2/TiXianBtn").gameObject.GetComponent<UIButton>();

        Debug.Log("2");
        /// <summary>
        /// voltage
        /// </summary>
        pow = transform.Find("Panel/Pow").gameObject;
        label_pow = transform.Find("Panel/Pow/Label").gameObject.GetComponent<UILabel>();
        addPowBtn = transform.Find("Panel/Pow/AddPowBtn").gameObject.GetComponent<UIButton>();

        Debug.Log("3");
        /// <summary>
        /// lv
        /// </summary>
        lvLabel = transform.Find("Panel/LvLabel").gameObject.GetComponent<UILabel>();
        playerID = transform.Find("Panel/Sprite/PlayerID").gameObject.GetComponent<UILabel>();

        Debug.Log("4");

        // Other scripts reach this panel through instance, so it must be set before they call
        // SetHongBao, SetTiLi or SetLv.
        instance = this;
        UIEventListener.Get(iconFrame.gameObject).onClick = InfoPanelOnClick;
        // Both money rows share TiXianBtnOnClick, so either button toggles the same panel.
        UIEventListener.Get(tiXianBtn1.gameObject).onClick = TiXianBtnOnClick;
        UIEventListener.Get(tiXianBtn2.gameObject).onClick = TiXianBtnOnClick;
        UIEventListener.Get(addPowBtn.gameObject).onClick = AddPowOnClick;
    }

    void AddPowOnClick(GameObject go)
    {
        // A false result from SetIsCanBtn drops the click with no log and no panel change.
        if (!GlobalOperate.SetIsCanBtn())
        {
            return;
        }
        AndroidUnity.au.RequestServer("uploadLog", "", "log=点击增加体力按钮", true);
        TanCuanPanel.tanCuanScript.ShowPanelByLingQu4();
        MainGameUI.instance.SetCorPause();
    }
    void TiXianBtnOnClick(GameObject go)
    {
        // Accounts whose accountstatus is 2 return before the shared button gate. int.Parse throws
        // if the value is empty or not a number.
        if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
        {
            return;
        }
        if (!GlobalOperate.SetIsCanBtn())
        {
            return;
        }
        AndroidUnity.au.RequestServer("uploadLog", "", "log=点击提现按钮", true);
        // This works as a toggle: a second click closes the panel. SetCorPause runs only on the
        // opening branch.
        if (UIMainPanel.instance.tiXianPanel.gameObject.activeSelf)
        {
            UIMainPanel.instance.tiXianPanel.gameObject.SetActive(false);
        }
        else
        {
            UIMainPanel.instance.tiXianPanel.gameObject.SetActive(true);
            MainGameUI.instance.SetCorPause();
        }
    }
    void InfoPanelOnClick(GameObject go)
    {
        if (!GlobalOperate.SetIsCanBtn())
        {
            return;
        }
        AndroidUnity.au.RequestServer("uploadLog", "", "log=点击主界面的头像", true);
        // Unlike the withdraw toggle, this only opens the child InfoPanel under UIMainPanel.
        // Closing it must happen elsewhere.
        UIMainPanel.instance.transform.Find("InfoPanel").gameObject.SetActive(true);
        MainGameUI.instance.SetCorPause();
    }

    /// <summary>
    /// 设置头像
    /// </summary>
    /// <returns></returns>
    public IEnumerator SetTouXiang()
    {
        string tx = GlobalOperate.GetUserData("avatar");
        // With an empty avatar value, no request is sent and the coroutine ends at once.
        if (!string.IsNullOrEmpty(tx))
        {
            using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(tx))
            {
                yield return uwr.SendWebRequest();
                if (uwr.isDone)
                {
                    // Both HTTP and network failures leave the current texture unchanged and only
                    // log the requested address.
                    if (uwr.isHttpError || uwr.isNetworkError)
                    {
                        Debug.Log("头像加载出错");
                        Debug.Log("头像加载地址：" + tx);
                    }
                    else
                    {
                        // The texture is read inside the using block, before the request and its
                        // download handler are disposed.
                        Texture tex = DownloadHandlerTexture.GetContent(uwr);
                        wxIcon.mainTexture = tex;
                    }
                }
                else
                {
                    Debug.Log("头像的链接错误");
                }
            }
        }
    }

    public void SetHongBao()
    {
        // label1 shows the red-packet total from GetCoinData, then SetShiWanYuEr fills label2.
        label1.text = GetCoinData();
        Debug.Log("写入红包信息完成");
        SetShiWanYuEr();
    }

    public void SetShiWanYuEr()
    {
        // The balance is shown as stored, followed by the 元 unit. An empty value shows just the
        // unit.
        label2.text = GlobalOperate.GetUserData("balance") + "元";
        Debug.Log("写入红包信息完成");
    }

    public void SetLv()
    {
        if (AndroidUnity.au.GetIsPut())
        {
            // The key is the user id plus "_PlayerLevel", so id "42" reads "42_PlayerLevel".
            // GetInt returns 0 when the key is missing.
            int level = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_PlayerLevel");
            lvLabel.text = level + "";
        }
    }
    public void SetTiLi()
    {
        if (AndroidUnity.au.GetIsPut())
        {
            string str = PlayerPrefs.GetString("Game_TiLi");
            Debug.Log("闪电：" + str);
            // A first run seeds "10". The value is then read back from PlayerPrefs before parsing.
            // A count of 0 or less hides the label and shows the add button.
            if (System.String.IsNullOrEmpty(str))
            {
                PlayerPrefs.SetString("Game_TiLi", "10");
            }
            int a = int.Parse(PlayerPrefs.GetString("Game_TiLi"));
            if (a <= 0)
            {
                label_pow.gameObject.SetActive(false);
                addPowBtn.gameObject.SetActive(true);
            }
            else
            {
                addPowBtn.gameObject.SetActive(false);
                label_pow.text = a + "";
                label_pow.gameObject.SetActive(true);
            }
        }
        else
        {
            string str = GlobalOperate.GetUserData("shandian");
            Debug.Log("闪电：" + str);
            if (System.String.IsNullOrEmpty(str))
            {
                // This path seeds "0", so a user with no stored value sees the add button instead
                // of a count.
                GlobalOperate.SetUserData("shandian", "0");
                str = GlobalOperate.GetUserData("shandian");
            }
            int a = int.Parse(str);
            if (a <= 0)
            {
                label_pow.gameObject.SetActive(false);
                addPowBtn.gameObject.SetActive(true);
            }
            else
            {
                addPowBtn.gameObject.SetActive(false);
                label_pow.text = a + "";
                label_pow.gameObject.SetActive(true);
            }
        }
    }
    public string SetHongBaoAddRandrom()
    {
        if (AndroidUnity.au.GetIsPut())
        {
            string stored = PlayerPrefs.GetString("Game_hongbao");
            if (System.String.IsNullOrEmpty(stored))
            {
                stored = "0";
            }
            int hongbao = int.Parse(stored);
            // The integer form of Random.Range excludes its upper bound, so the gain is 30 to 100.
            // For example, stored "50" with a roll of 73 saves "123" and returns "73".
            int added = Random.Range(30, 101);
            hongbao += added;
            PlayerPrefs.SetString("Game_hongbao", hongbao + "");
            return added+"";
        }
        // With GetIsPut false, nothing is stored and the caller gets an empty string.
        return "";
    }
    public static string GetCoinData()
    {
        if (AndroidUnity.au.GetIsPut())
        {
            string a = PlayerPrefs.GetString("Game_hongbao");
            if (string.IsNullOrEmpty(a))
            {
                a = "0";
                PlayerPrefs.SetString("Game_hongbao", a);
            }
            // The key is read again after seeding, so the first call returns "0".
            a = PlayerPrefs.GetString("Game_hongbao");
            return a+"";
        }
        else
        {
            string str = GlobalOperate.GetUserData("hongbao");
            Debug.Log("红包：" + str);
            str = string.IsNullOrEmpty(str) ? "0" : str;
            // The value is parsed as a float and truncated toward zero, so "12.9" becomes "12".
            return ((int)float.Parse(str)).ToString();
        }
    }
    public static string GetCoinData2()
    {
        // This ignores GetIsPut and always reads user data, formatting it through SetCoinUnit. A
        // missing value is sent as "0".
        string str = GlobalOperate.GetUserData("hongbao");
        str = string.IsNullOrEmpty(str) ? "0" : str;
        return GlobalOperate.SetCoinUnit(str);
    }

    public void ShowUI()
    {
        //id
        GlobalOperate.SetUIID(playerID);
    }

    void Start()
    {
    }
    void OnEnable()
    {
        // The player ID is refreshed every time the panel becomes active, not just once.
        ShowUI();

    }
    void Update()
    {
        
    }
}
