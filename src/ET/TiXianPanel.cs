/*
 * Drives a Unity panel for cashing out two balances: the main balance, picked from a
 * server-supplied list of amounts in Group1, and a second balance, picked from six fixed amounts
 * in Group2. OnEnable registers eight response handlers, then asks the server for the mission list
 * and the cash list, which fill the balance label and the twelve selectable slots per group;
 * OnDisable removes the same handlers. tiXianBtn1 passes two cooldown checks, then either raises
 * TiXianPrerious at once or goes through the reward-video path. TiXianPrerious leads to isDoCash,
 * then docash, whose result opens TiXianApplyPanel. tiXianBtn2 sends missionCash directly, and
 * results are handed on through the public fields msg, txState, txMoney and type.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using ByteDance.Union;

namespace ET
{
    public class TiXianPanel : MonoBehaviour
    {
        public static int tiXianCount = 0; //提现次数，用于首页进来需要提现但没有提现次数的情况，需要先看视频
        public static int shiWanCount = 0; //试玩提现次数，用于试玩提现

        public UILabel myMoney1;
        public UIButton tiXianRecordBtn;
        public UIButton closeBtn; //关闭按钮
        public UIButton tiXianBtn1;//我要提现按钮
        public UILabel myMoney2;
        public UIButton ZhuanQianBtn;
        public UIButton tiXianBtn2;
        /// <summary>
        /// Awake fills _gos1 and _items1 with twelve entries each, index i holding the slot object
        /// and its Toggle for Group1 path _item(i+1); both lists must keep the same length and
        /// order because CashListCallBack indexes them with one counter.
        /// </summary>
        public List<GameObject> _gos1 = null;
        public List<UIToggle> _items1 = null;
        public Grid grid1 = null;
        /// <summary>
        /// Same pairing as _gos1 and _items1, but for the Group2 grid.
        /// </summary>
        public List<GameObject> _gos2 = null;
        public List<UIToggle> _items2 = null;
        public Grid grid2 = null;
        public GameObject _item2 = null;
        public float _select1 = 0f;
        public float _select2 = 0f;
        /// <summary>
        /// Parsed from tixian_num in the cashlist and successful docash replies; it stays -1 until
        /// the first such reply.
        /// </summary>
        public float tixian_num = -1.0f;
        /// <summary>
        /// Holds tixian_num's text after a successful docash and is cleared on a docash or isDoCash
        /// failure; the missionCash path leaves it unchanged.
        /// </summary>
        public string txMoney = "";
        public string msg = "";
        /// <summary>
        /// Set to 1 when the result comes from docash or isDoCash and to 2 when it comes from
        /// missionCash, always just before TiXianApplyPanel is activated.
        /// </summary>
        public int type = 1;
        /// <summary>
        /// Amount string of the selected Group1 slot at the moment isDoCash is sent; being static,
        /// it outlives this panel instance.
        /// </summary>
        public static string isDoCashMoney = "";

        public GameObject recordPanel = null;
     
        //接口里面返回提现规则数组。但目前只拿第一个判断
        public List<Dictionary<string, string>> dcType = null;
        //收到请求之后的提现状态，-1 无状态和请求状态；1 提现成功；2 提现失败
        public int txState = -1;

        /// <summary>
        /// Looks up every widget by a fixed child path, so renaming a node in the prefab makes
        /// transform.Find return null and the following .gameObject throw. All toggles start off,
        /// and CashListCallBack later switches on the first toggle of each group. Click handlers
        /// are bound once here, while server events are bound on each enable in OnEnable.
        /// </summary>
        void Awake()
        {
            myMoney1 = transform.Find("Panel/Panel1/Money1").gameObject.GetComponent<UILabel>();
            tiXianRecordBtn = transform.Find("Panel/Panel1/TiXianRecordBtn").gameObject.GetComponent<UIButton>();
            closeBtn = transform.Find("Panel/Panel1/CloseBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn1 = transform.Find("Panel/Panel1/TiXianBtn1").gameObject.GetComponent<UIButton>();
            myMoney2 = transform.Find("Panel/Panel1/Money2").gameObject.GetComponent<UILabel>();
            ZhuanQianBtn = transform.Find("Panel/Panel1/ZhuanQianBtn").gameObject.GetComponent<UIButton>();
            tiXianBtn2 = transform.Find("Panel/Panel1/TiXianBtn2").gameObject.GetComponent<UIButton>();
            recordPanel = transform.Find("Panel/TiXianRecordPanel").gameObject;

            _gos1 = new List<GameObject>();
            _items1 = new List<UIToggle>();
            _gos2 = new List<GameObject>();
            _items2 = new List<UIToggle>();
            
            // i runs from 1 to 12, so slots _item1 to _item12 must exist under each grid; any
            // further slot in the prefab is not picked up.
            for(int i = 1; i < 13; i++)
            {
                var go = transform.Find("Panel/Group1/Scroll View/Grid/_item" + i).gameObject;
                var item = transform.Find("Panel/Group1/Scroll View/Grid/_item" + i +"/Toggle").gameObject.GetComponent<UIToggle>();
                Debug.Log(item);
                _gos1.Add(go);
                _items1.Add(item);
            }

            for(int i = 0; i < _items1.Count; i++)
            {
                Debug.Log(_items1[i]);
                _items1[i].value = false;
            }

            for(int i = 1; i < 13; i++)
            {
                var go = transform.Find("Panel/Group2/Scroll View/Grid/_item" + i).gameObject;
                var item = transform.Find("Panel/Group2/Scroll View/Grid/_item" + i + "/Toggle").gameObject.GetComponent<UIToggle>();
                Debug.Log(item);
                _gos2.Add(go);
                _items2.Add(item);
            }

            for(int i = 0; i < _items2.Count; i++)
            {
                Debug.Log(_items2[i]);
                _items2[i].value = false;
            }

            grid1 = transform.Find("Panel/Group1/Scroll View/Grid").gameObject.GetComponent<Grid>();
            grid2 = transform.Find("Panel/Group2/Scroll View/Grid").gameObject.GetComponent<Grid>();
            _select1 = 0f;
            _select2 = 0f;

            txMoney = "";
            txState = -1;
            msg = "";
            //点击提现按钮
            UIEventListener.Get(closeBtn.gameObject).onClick = CloseBtnOnClick;
            UIEventListener.Get(tiXianBtn1.gameObject).onClick = TiXianBtnOnClick1;//验证提现次数是否足够
            UIEventListener.Get(ZhuanQianBtn.gameObject).onClick = ZhuanQianBtnOnClick;//跳转到现实任务界面
            UIEventListener.Get(tiXianBtn2.gameObject).onClick = TiXianBtnOnClick2;//看视频完成任务提现
            
            UIEventListener.Get(tiXianRecordBtn.gameObject).onClick = TiXianRecordBtnOnClick;
        }

        /// <summary>
        /// Opens the record panel only when it is not already active. It ignores the click when
        /// GlobalOperate.SetIsCanBtn returns false, the same gate used by both cash buttons and
        /// ZhuanQianBtn.
        /// </summary>
        private void TiXianRecordBtnOnClick(GameObject go)
        {
            if(!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            Debug.Log("提现记录界面");
            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击了提现记录按钮");
            if(!recordPanel.activeSelf)
            {
                 AndroidUnity.au.RequestServer("uploadLog", "", "log=打开了提现记录界面");
                recordPanel.gameObject.SetActive(true);
            }
        
        }


        /// <summary>
        /// Starts a main-balance cash-out. VideoInfo.GetTiXianCD is checked first and its wait time
        /// is shown: 0 is shown as 1 second, and a negative value shows nothing but still stops the
        /// click. CheckCD follows, and a Group1 amount must be selected.
        /// </summary>
        private void TiXianBtnOnClick1(GameObject go)
        {
            if(!GlobalOperate.SetIsCanBtn())
            {
                return;
            }

            if(!VideoInfo.GetTiXianCD())//不能发起提现操作，处于CD中
                {
                   int cdTime = VideoInfo.GetTiXianWaitTime();
                   if(cdTime > 0)
                   {
                        ToastManager.Instance.ShowToast("提现冷却中，请" + cdTime + "秒后重试！");
                   }
                   else if(cdTime == 0)
                   {
                        ToastManager.Instance.ShowToast("提现冷却中，请1秒后重试！");
                   }
                   return;
                }

                if(!CheckCD())
                {
                    return;
                }
           
           
            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击了提现按钮");
            // Missing excuse_video_tixian_num or cashfirst values are read as "0", so int.Parse
            // sees either a stored value or "0"; a stored non-numeric value would make it throw.
            string videoTiXianNum = GlobalOperate.GetUserData("excuse_video_tixian_num");
            string cashfirst = GlobalOperate.GetUserData("cashfirst");
            if(string.IsNullOrEmpty(cashfirst))
            {
                cashfirst = "0";
            }
            if(string.IsNullOrEmpty(videoTiXianNum))
            {
                videoTiXianNum = "0";
            }
            int count = int.Parse(videoTiXianNum);
            Debug.Log("count = " + count);

            bool anySelected = false;
            for(int i = 0; i < _items1.Count; i++)
            {
                if(_items1[i].value)
                {
                    anySelected = true;
                    break;
                }
            }
            if(anySelected == false)
            {
                ToastManager.Instance.ShowToast("请选择提现金额！");
                return;
            }
            // Takes the direct path when neither source has video cash-out counts left, or when
            // cashfirst is 0 or less; otherwise it takes the video path. Example: count 0 with
            // tiXianCount 0 goes direct; count 2 with cashfirst 1 takes the video path; count 2
            // with cashfirst missing goes direct, because cashfirst became 0.
            if((count <= 0 && tiXianCount <= 0) || int.Parse(cashfirst) <= 0)
                {
                    EventMsgMgr.SendEvent(MessageDefine.TiXianPrerious);
                }
                else
                {
                    // Marks TYPE_DOCASH as the caller, which the editor branch of
                    // ShowRewardNormalV checks. Without a key, getValue is sent, whose message id
                    // is handled by TiXianGetValueCallBack. With a key, checkVideoCount is sent
                    // with the signature, whose message id is handled by
                    // TiXianCheckVideoCountCallBack.
                    VideoInfo.SetVideoPoint((int)CallVideoSourceType.TYPE_DOCASH);
                    if (string.IsNullOrEmpty(VideoInfo.key))
                    {
                        AndroidUnity.au.RequestServer("getValue", MessageDefine.TiXianGetValue);
                    }
                    else
                    {
                        AndroidUnity.au.RequestServer("checkVideoCount", MessageDefine.TiXianCheckVideoCount, "md5=" + AndroidUnity.au.GetSignMd5Str());
                    }
                }
        }

        /// <summary>
        /// Cashes out the second balance straight through missionCash, with no video step, after
        /// the same click gate and the same two cooldown checks as tiXianBtn1.
        /// </summary>
        private void TiXianBtnOnClick2(GameObject go)
        {
            if(!GlobalOperate.SetIsCanBtn())
            {
                return;
            }

            if(!VideoInfo.GetTiXianCD())//不能发起提现操作，处于CD中
                {
                   int cdTime = VideoInfo.GetTiXianWaitTime();
                   if(cdTime > 0)
                   {
                        ToastManager.Instance.ShowToast("提现冷却中，请" + cdTime + "秒后重试！");
                   }
                   else if(cdTime == 0)
                   {
                        ToastManager.Instance.ShowToast("提现冷却中，请1秒后重试！");
                   }
                   return;
                }

                if(!CheckCD())
                {
                    return;
                }

            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击了试玩提现按钮");
            string money = "0";
            string id = "";
            
            // Takes the value_string of the first checked Group2 toggle. id is not assigned in
            // this method, so the check below rejects only when money is still "0", that is, when
            // no toggle was checked.
            for(int i = 0; i < _items2.Count; i++)
            {
                if(_items2[i].value)
                {
                    money = _items2[i].GetComponent<ScriptValue>().value_string;
                    if(!string.IsNullOrEmpty(money))
                    {
                        break;
                    }
                    else
                    {
                        ToastManager.Instance.ShowToast("请选择提现金额！");
                        break;
                    }
                }
            }
            if(money == "0" && (string.IsNullOrEmpty(id)))
                {
                    ToastManager.Instance.ShowToast("请选择提现金额！");
                    return;
                }

            bool anySelected = false;
            for(int i = 0; i < _items2.Count; i++)
            {
                if(_items2[i].value)
                {
                    anySelected = true;
                    break;
                }
            }
             if(anySelected == false)
            {
                ToastManager.Instance.ShowToast("请选择提现金额！");
                return;
            }
            // tx_type falls back to "0" when cashlist supplied no tx_type array; only the id of
            // the first entry is used, as in RequestTiXian.
            string tx_type = "0";
            if(dcType != null)
            {
                if(dcType.Count > 0)
                {
                    //获取到后端回传的数组中的第一个提现类型
                    tx_type = dcType[0]["id"];
                }
            }

            //直接请求提现接口
            Debug.Log("开始doCash请求money=" + money + "&tx_type=" + tx_type);
            AndroidUnity.au.RequestServer("missionCash", MessageDefine.MissionCash, "money=" + money + "&tx_type=" + tx_type);

        }

        /// <summary>
        /// Opens the sibling XianShiPanel under the same parent only when it is not already active;
        /// the lookup needs that sibling to exist.
        /// </summary>
        private void ZhuanQianBtnOnClick(GameObject go)
        {
            if(!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            if(!transform.parent.Find("XianShiPanel").gameObject.activeSelf)
            {
                AndroidUnity.au.RequestServer("uploadLog", "", "log=点击了前往赚钱按钮");
                transform.parent.Find("XianShiPanel").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Only hides the panel. OnDisable then removes the server event handlers, so replies that
        /// arrive after closing do not reach this panel's callbacks.
        /// </summary>
        private void CloseBtnOnClick(GameObject go)
        {
            this.gameObject.SetActive(false);
        }

        private void Start()
        {

        }

        private void Update()
        {

        }

        /// <summary>
        /// Handlers are registered before getMissionList and cashlist are sent, so those replies
        /// find GetMissionListCallBack and CashListCallBack in place. Each enable requests both
        /// again, so the amount slots are rebuilt every time the panel opens.
        /// </summary>
        private void OnEnable()
        {
            AndroidUnity.au.RequestServer("uploadLog", "", "log=打开提现界面");
            EventMsgMgr.RegisterEvent(MessageDefine.TiXianGetValue, TiXianGetValueCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.TiXianPrerious, TiXianPreriousCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.TiXianCheckVideoCount, TiXianCheckVideoCountCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.MissionCash, MissionCashCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.Docash, DocashCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.IsDoCash, IsDoCashCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.Cashlist, CashListCallBack);
            EventMsgMgr.RegisterEvent(MessageDefine.GetMissionList, GetMissionListCallBack);
            AndroidUnity.au.RequestServer("getMissionList", MessageDefine.GetMissionList);
            AndroidUnity.au.RequestServer("cashlist", MessageDefine.Cashlist);
            SetCash();
            GlobalOperate.SetUIID(transform.Find("Panel/PlayerID").GetComponent<UILabel>());
            GlobalOperate.ShowHideADView(false, true);
        }
    
    private void TiXianCheckVideoCountCallBack(object[] objs)
    {
        // Handles the checkVideoCount reply. errcode 0 resets guanggao_jiange_cd_t to "0", stores
        // show_qq and qq_group, and calls ShowQQEnter only when show_qq is 1, then goes on to
        // ShowRewardNormalV. The entry error code is handed to MonitorRequest; any other code
        // stores the server's time value and toasts errmsg. errcode, and show_qq on success, must
        // be numeric or int.Parse throws.
        string str = objs[0] as string;
        Debug.Log(str);
        Debug.Log("TiXianCheckVideoCountCallBack:" + str);
        string code = JsonOperation.GetJsonData(str, "errcode");
        Debug.Log(code);
        if (int.Parse(code) == 0)
        {
            GlobalOperate.SetUserData("guanggao_jiange_cd_t", "0");
            GlobalOperate.SetUserData("show_qq", JsonOperation.GetJsonData(str, "show_qq"));
            GlobalOperate.SetUserData("qq_group", JsonOperation.GetJsonData(str, "qq_group"));
            string showQQ = GlobalOperate.GetUserData("show_qq");
            int state = int.Parse(showQQ);
            if (state != 0)
            {
                if (state == 1)
                {
                    GlobalOperate.UIMainPanel.GetComponent<UIMainPanel>().ShowQQEnter();
                }
            }
            ShowRewardNormalV();
        }
        else if (int.Parse(code) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
        {
            AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            return;
        }

        else
        {

            string time = JsonOperation.GetJsonData(str, "time");
            GlobalOperate.SetUserData("guanggao_jiange_cd_t", time);
            string errmsg = JsonOperation.GetJsonData(str, "errmsg");
            ToastManager.Instance.ShowToast(errmsg);
        }
    }

    /// <summary>
    /// 显示激励视频广告(试玩)
    /// </summary>
    public void ShowRewardNormalV(Dictionary<string, string> dict = null)
    {
        // On Android, a ready ad (isReady, the load flag and isLoading 2) is shown at once.
        // Otherwise, and only when videoPoint is 0 or more, isLoading 0 moves to 1 and requests
        // the key, while isLoading 1 just waits; both arm TanCuanPanel's wait event. Any other
        // state falls through without doing anything.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (ABURewardVideoAd.isReady() && AdFunctionScript.rewardVideoAdLoadSuccess && Singeton<AdFunctionScript>.Instance.isLoading == 2)
            {
                Singeton<AdFunctionScript>.Instance.FunctionDispatch("reward_show");
                return;
            }
            if (VideoInfo.videoPoint >= 0)//当前埋点信息为自己调用，说明可以自己调用激励视频提现，否则由外部调用提现
            {
                if (Singeton<AdFunctionScript>.Instance.isLoading == 0)//还没有拿到KEY，则先拿key,再初始化激励视频
                {
                    Singeton<AdFunctionScript>.Instance.isLoading = 1;
                    AndroidUnity.au.RequestServer("getValue", MessageDefine.TiXianGetValue);
                    TanCuanPanel.tanCuanScript.SetAdWaitEvent();
                    return;
                }
                else if (Singeton<AdFunctionScript>.Instance.isLoading == 1)//正在加载
                {
                    Debug.Log("稍等，广告还没有加载完成");
                    TanCuanPanel.tanCuanScript.SetAdWaitEvent();
                    return;
                }

            }
        }
        // In the Windows editor no ad plays: with TYPE_DOCASH as the caller, TiXianPrerious is
        // sent directly, so the cash-out flow runs as if the video had finished. Other platforms
        // match neither branch and do nothing.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            //编辑器下测试
            if (VideoInfo.videoPoint == (int)CallVideoSourceType.TYPE_DOCASH)
            {
                EventMsgMgr.SendEvent(MessageDefine.TiXianPrerious);
            }
            else
            {

                Debug.Log("埋点信息有误！");
            }
        }
    }

    //用于验证提现条件是否满足，用户播放完广告之后的回调
    private void TiXianPreriousCallBack(object[] objs)
    {
        Debug.Log("准备发起提现");
        // VideoInfo.SetTiXianTime is called before the amount is checked, so it runs even when the
        // selection is then rejected.
        VideoInfo.SetTiXianTime();
        //检查是否可以体现，isdoCash
        for(int i = 0; i < _items1.Count; i++)
        {
            // Only the first checked Group1 toggle is used, because of the break. If its
            // value_string is non-empty and above zero, isDoCashMoney keeps that string and
            // isDoCash is sent; otherwise a toast is shown. Example: a toggle holding "0.3" sends
            // money=0.3.
            if(_items1[i].value)
            {
                string txPrice = _items1[i].GetComponent<ScriptValue>().value_string;
                if(!string.IsNullOrEmpty(txPrice) && float.Parse(txPrice) > 0)
                {
                    Debug.Log("isDoCash验证通过" + txPrice);
                    //保存一下发起提现请求是 请求的金额
                    isDoCashMoney = txPrice;
                    AndroidUnity.au.RequestServer("isDoCash", MessageDefine.IsDoCash,"money=" + txPrice);
                }
                else
                {
                    ToastManager.Instance.ShowToast("请选择提现金额！");
                }
                break;
            }
        }
    }
    /// <summary>
    /// Sends docash for the first checked Group1 slot and is called from IsDoCashCallBack once the
    /// server allows it. The slot's ScriptValue dic must contain an id key, because it is read
    /// before money is checked. Example query: money=1&amp;tx_type=first tx_type id or
    /// 0&amp;isFirst=0&amp;tx_id=slot id&amp;md5=signature.
    /// </summary>
    public void RequestTiXian()
    {
        string money = "0";
        string id = "";
            
        for(int i = 0; i < _items1.Count; i++)
        {
            if(_items1[i].value)
            {
                money = _items1[i].GetComponent<ScriptValue>().value_string;
                //id保存的是提现ID
                id = _items1[i].GetComponent<ScriptValue>().dic["id"];
                if(!string.IsNullOrEmpty(money))
                {
                    break;
                }
                else
                {
                    ToastManager.Instance.ShowToast("请选择提现金额！");
                    break;
                }
            }
        }
        if(money == "0" && (string.IsNullOrEmpty(id)))
        {
            ToastManager.Instance.ShowToast("请选择提现金额！");
            return;
        }
        string tx_type = "0";
        if(dcType != null)
        {
            if(dcType.Count > 0)
            {
                //获取到后端回传的数组中的第一个提现类型
                tx_type = dcType[0]["id"];
            }
        }

        //直接请求提现接口
        Debug.Log("开始doCash请求money=" + money + "&tx_type=" + tx_type + "&isFirst=" + GlobalOperate.GetUserData("cashfirst") + "&tx_id=" + id + "&");
        // isFirst is sent as 0 here in every case, while the log line above prints the stored
        // cashfirst value.
        AndroidUnity.au.RequestServer("docash", MessageDefine.Docash, "money=" + money + "&tx_type=" + tx_type + "&isFirst=0" + "&tx_id=" + id + "&md5=" + AndroidUnity.au.GetSignMd5Str());
    }

    //获取激励视频的KEY值	
    private void TiXianGetValueCallBack(object[] objs)
    {
        // Handles the getValue reply from both tiXianBtn1 and ShowRewardNormalV. On errcode 0 the
        // key goes into VideoInfo.key, which sends later tiXianBtn1 clicks to checkVideoCount
        // instead, and on Android reward_express_v is dispatched. On a plain failure isLoading
        // returns to 0, so the next ShowRewardNormalV call asks for the key again.
        string str = objs[0] as string;
        Debug.Log(str);
        Debug.Log("GetValueCallBack:" + str);
        string code = JsonOperation.GetJsonData(str, "errcode");
        Debug.Log(code);
        string key;
        if (int.Parse(code) == 0)
        {
            Debug.Log("拿到了广告的key");
            key = JsonOperation.GetJsonData(str, "key");
            Debug.Log("key的值：" + key);
            VideoInfo.key = key;
            Debug.Log("初始化激励视频1");
            if (Application.platform == RuntimePlatform.Android)
            {
                Singeton<AdFunctionScript>.Instance.FunctionDispatch("reward_express_v");
            }
            Debug.Log("初始化激励视频2");
        }
        else if (int.Parse(code) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
        {
            AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            return;
        }
        else
        {
            Singeton<AdFunctionScript>.Instance.isLoading = 0;
            string msg = JsonOperation.GetJsonData(str, "errmsg");
            ToastManager.Instance.ShowToast(msg);
        }
    }

    //试玩金额提现，测试中作用为领红包和完成任务也能领到红包
    private void MissionCashCallBack(object []objs)
    {
        // Handles the missionCash reply. A success shows the returned balance through
        // SetCashShiWan. Success and failure both set msg, txState and type 2 before opening
        // TiXianApplyPanel, and txMoney keeps its previous value.
        string str = objs[0] as string;
        Debug.Log(str);
        string code = JsonOperation.GetJsonData(str, "errcode");
        if(int.Parse(code) == 0)
        {
            //提现成功
            string balance = JsonOperation.GetJsonData(str, "balance");
            SetCashShiWan(balance);
            msg = "恭喜提现成功！";
            txState = 1;
            type = 2;
            transform.Find("Panel/TiXianApplyPanel").gameObject.SetActive(true);
        }
        else if (int.Parse(code) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
        {
            AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            return;
        }
        else
        {

            msg = JsonOperation.GetJsonData(str, "errmsg");
            txState = 2;
            type = 2;
            transform.Find("Panel/TiXianApplyPanel").gameObject.SetActive(true);
        }
    }

    private void DocashCallBack(object[] objs)
    {
        // Handles the docash reply. On success, tixian_num must parse as a float;
        // VideoInfo.SetClear runs, a returned user object refreshes the user data and the main UI,
        // and the label is redrawn before the apply panel opens with txState 1. On failure the
        // same refresh happens, but only after the apply panel has opened with txState 2 and the
        // server's errmsg.
        string str = objs[0] as string;
        Debug.Log(str);
        string code = JsonOperation.GetJsonData(str, "errcode");
        if (int.Parse(code) == 0)
        {
            string tixian = JsonOperation.GetJsonData(str, "tixian_num");
            tixian_num = float.Parse(tixian);
            //视频增长结束,件掐掉视频界面，已经视频冷却时的时间
            VideoInfo.SetClear();
            JsonData dataAsJson = JsonOperation.GetJsonDataByKey(str, "user");
            if (dataAsJson != null)
            {
                GlobalOperate.SetUserInfo(dataAsJson);
                GlobalOperate.SetMainUIRefresh();
            }
            SetCash();
            Debug.Log("DocashCallBack回调成功" );
            msg = "恭喜提现成功！";
            txMoney = tixian_num.ToString();
            txState = 1;
            type = 1;
            transform.Find("Panel/TiXianApplyPanel").gameObject.SetActive(true);

        }
        else if (int.Parse(code) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
        {
            AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            return;
        }
        else
        {
            VideoInfo.SetClear();
            msg = JsonOperation.GetJsonData(str, "errmsg");
            Debug.Log(msg);
            txState = 2;
            txMoney = "";
            type = 1;
            transform.Find("Panel/TiXianApplyPanel").gameObject.SetActive(true);
            JsonData dataAsJson = JsonOperation.GetJsonDataByKey(str, "user");
            if (dataAsJson != null)
            {
                GlobalOperate.SetUserInfo(dataAsJson);
                GlobalOperate.SetMainUIRefresh();
            }
            SetCash();

        }
    }

    private void IsDoCashCallBack(object[] objs)
    {
        // Handles the isDoCash reply. On success, pop_qq decides the next step: 0 closes
        // EnterQQPanel and continues, 1 shows its loading view unless its Panel is already active
        // and stops without sending docash, and any other number continues to RequestTiXian. A
        // failure runs the same steps as the docash failure branch.
        string str = objs[0] as string;
        Debug.Log("IsDoCashCallBack:" + str);
        string code = JsonOperation.GetJsonData(str, "errcode");
        if(int.Parse(code) == 0)
        {
            GlobalOperate.SetUserData("pop_qq", JsonOperation.GetJsonDataForDataKey(str, "pop_qq"));
            GlobalOperate.SetUserData("qq_group", JsonOperation.GetJsonDataForDataKey(str, "qq_group"));
            string popQQ = GlobalOperate.GetUserData("pop_qq");
            int isQQ = int.Parse(popQQ);
            Debug.Log("pop_qq的状态为：" + isQQ);
            if(isQQ == 0)
            {
                GlobalOperate.UIMainPanel.transform.Find("EnterQQPanel").GetComponent<EnterQQPanel>().CloseBtnOnClick(null);
            }
            else if(isQQ == 1)
            {
                //跳转到QQ群之前检查是否需要QQ群还是qq
                if(!GlobalOperate.UIMainPanel.transform.Find("EnterQQPanel/Panel").gameObject.activeSelf)
                {
                    GlobalOperate.UIMainPanel.transform.Find("EnterQQPanel").GetComponent<EnterQQPanel>().ShowQQLoad();
                }
                return;
            }
            RequestTiXian();
            
        }
        else if (int.Parse(code) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
        {
            AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            return;
        }
        else
        {
            VideoInfo.SetClear();
            msg = JsonOperation.GetJsonData(str, "errmsg");
            Debug.Log(msg);
            txState = 2;
            txMoney = "";
            type = 1;
            transform.Find("Panel/TiXianApplyPanel").gameObject.SetActive(true);
            JsonData dataAsJson = JsonOperation.GetJsonDataByKey(str, "user");
            if (dataAsJson != null)
            {
                GlobalOperate.SetUserInfo(dataAsJson);
                GlobalOperate.SetMainUIRefresh();
            }
            SetCash();

        }
    }

    public void SetCash()
    {
       // Shows the main balance from MainInfoPanel.GetCoinData2 wrapped in 约 and 元; it is called
       // on enable and after each docash or isDoCash failure or success.
       myMoney1.text = "约" + MainInfoPanel.GetCoinData2() + "元";
    }

    //试玩金额
    public void SetCashShiWan(string s)
    {
        // A null or empty balance is shown as 约0元.
        if(string.IsNullOrEmpty(s))
        {
            s = "0";
        }
        myMoney2.text = "约" + s + "元";
    }

    private void GetMissionListCallBack(object[] objs)
    {
        // Reads balance without checking errcode. A balance of "-1" is shown as plain "0", and any
        // other value is written raw, without the 约 and 元 wrapping that SetCashShiWan adds.
        string str = objs[0] as string;
        Debug.Log(str);
        string balance = JsonOperation.GetJsonData(str, "balance");
        if(balance == "-1")
        {
            myMoney2.text = "0";
        }
        else
        {
            myMoney2.text = balance;
        }
        
    }

    //提现列表返回
    private void CashListCallBack(object[] objs)
    {
        // Handles the cashlist reply. On errcode 0 it reads the server's amount list (id, price,
        // $count, limit) and the tx_type ids, parses tixian_num, which must be a float, and builds
        // the fixed Group2 entries.
        string str = objs[0] as string;
        Debug.Log("CashListCallBack:" + str);
        string code = JsonOperation.GetJsonData(str, "errcode");
        string tiXian = JsonOperation.GetJsonData(str, "tixian_num");
        
        Debug.Log(code);
        Debug.Log(tiXian);
        if(int.Parse(code) == 0)
        {
            List<Dictionary<string, string>> dclist = JsonOperation.GetJsonDataForArray(str, "data", new string[]{"id", "price", "$count", "limit"});
            // 加载提现类型，目前只有一种微信提现
            dcType = JsonOperation.GetJsonDataForArray(str, "tx_type", new string[]{"id"});
            tixian_num = float.Parse(tiXian);
            //试玩金额数据，目前前端写死提示
            string[] keys = {"id","price", "count", "limit"};
            string[] prices ={"0.3", "1", "3", "5", "10", "50"};
            List<Dictionary<string, string>> dcList2 = new List<Dictionary<string, string>>();
            // Each fixed entry puts the price at key index 1 and "0" under id, count and limit;
            // for example, i = 0 gives id 0, price 0.3, count 0, limit 0.
            for(int i=0;i < prices.Length; i++)
            {
                var zidian = new Dictionary<string, string>();
                for(int j = 0; j < keys.Length; j++)
                {
                    if(j == 1)
                    {
                        zidian.Add(keys[j], prices[i]);
                    }
                    else
                    {
                        zidian.Add(keys[j], "0");
                    }
                }
                dcList2.Add(zidian);
            }

            Debug.Log(dclist.Count);
            
            // Slots with an index below the list length receive data and are shown; the rest are
            // hidden. With 4 server amounts, slots 0-3 show and slots 4-11 hide. The first toggle
            // is switched on inside the loop and again after it, so it is on even when the list is
            // empty and slot 0 is hidden.
            for(int i = 0; i < _gos1.Count; i++)
            {
                if(i < dclist.Count)
                {
                    _items1[i].GetComponent<ScriptValue>().Show(dclist[i], 1);
                    _gos1[i].SetActive(true);
                }
                else
                {
                    _gos1[i].SetActive(false);
                }
                if(i == 0)
                {
                    _items1[i].value = true;
                }
            }
            _items1[0].value = true;

            // Group2 always has six entries, so slots 0-5 show, slots 6-11 hide, and slot 0 is
            // selected.
            for(int i = 0; i < _gos2.Count; i++)
            {
                if(i < dcList2.Count)
                {
                    _items2[i].GetComponent<ScriptValue>().Show(dcList2[i], 2);
                    _gos2[i].SetActive(true);
                }
                else
                {
                    _gos2[i].SetActive(false);
                }
                if(i == 0)
                {
                    _items2[i].value = true;
                }
            }
            _items2[0].value = true;

        }
        else if (int.Parse(code) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
        {
            AndroidUnity.au.MonitorRequest(str, GlobalOperate.serverName);
            return;
        }
        else
        {
            // A failure toasts errmsg and leaves the slots, dcType and tixian_num as they were.
            string msg = JsonOperation.GetJsonData(str, "errmsg");
            ToastManager.Instance.ShowToast(msg);
        }
    }

    
    void OnDisable()
    {
        // Removes the same eight handlers that OnEnable registered, which keeps registrations
        // balanced across repeated opening and closing.
        AndroidUnity.au.RequestServer("uploadLog", "", "log=关闭提现界面");
        EventMsgMgr.RemoveEvent(MessageDefine.TiXianGetValue, TiXianGetValueCallBack); 
        EventMsgMgr.RemoveEvent(MessageDefine.TiXianPrerious, TiXianPreriousCallBack);
        EventMsgMgr.RemoveEvent(MessageDefine.TiXianCheckVideoCount, TiXianCheckVideoCountCallBack); 
        EventMsgMgr.RemoveEvent(MessageDefine.Docash, DocashCallBack);
        EventMsgMgr.RemoveEvent(MessageDefine.MissionCash, MissionCashCallBack);
        EventMsgMgr.RemoveEvent(MessageDefine.IsDoCash, IsDoCashCallBack);
        EventMsgMgr.RemoveEvent(MessageDefine.Cashlist, CashListCallBack);
        EventMsgMgr.RemoveEvent(MessageDefine.GetMissionList, GetMissionListCallBack);
    }
    void OnDestroy()
    {
    }

    /// <summary>
    /// 判断广告播放是否在冷却期内(需要距离看广告CD和距离播放广告CD)
    /// </summary>
    /// <returns></returns>
    public bool CheckCD()
    {
        // Allows the action only once show_etime_point plus the ad cooldown has passed. The
        // cooldown is multiplied by 1000 before the comparison, and the remaining gap is divided
        // by 1000 for the toast.
        long guangGaoCDTime = GlobalOperate.instance.SetGuangGaoCD();
        //时间戳秒为单位
        long time2 = long.Parse(GlobalOperate.GetTimeStampLong());
        //判定方式，当前时间 - 最后一次播放时间 - 等待时间
        long value = time2 - (VideoInfo.show_etime_point + guangGaoCDTime * 1000);
        // Only a strictly positive value counts as ready, so 0 still counts as cooling. Example:
        // time2 100000, show_etime_point 95000 and cooldown 10 give 100000 − 105000 = −5000, and
        // the toast says 5 seconds. A gap under 1000, such as −400, truncates to 0 and is shown as
        // 1.
        if(value > 0)
        {
            return true;
        }
        else
        {
            int time = (int)(value/1000f);
            time = Mathf.Abs(time);
            if(time == 0)
            {
                time = 1;
            }
            ByteDance.Union.ToastManager.Instance.ShowToast("广告冷却中，请" + time + "秒后尝试");
            return false;
        }
    }
}
}
