/*
 * Runs the main game screen. Awake caches child objects by their hierarchy paths and publishes the
 * component through the static instance. OnEnable binds NGUI click handlers and refreshes the
 * daily TouShi item counter, and Start fills the info panel, adding the banner, an interstitial
 * and the QQ entry when AndroidUnity.au.GetIsPut() is false. Many click handlers first return
 * early when accountstatus is 2 or GlobalOperate.SetIsCanBtn() returns false, then upload a log
 * line and open a panel or popup. The TouShi count lives in PlayerPrefs under the user id, and
 * SetOpCenterCount, SetTouShiAdd and OpCenterOnClick keep the opCenterBtn label in step with it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine.Events;



namespace ET
{
    /// <summary>
    /// Child paths used in Awake and in the handlers must match the scene hierarchy, because
    /// transform.Find returns null for a missing path and the following .gameObject or GetComponent
    /// access then throws.
    /// </summary>
    public class UIMainPanel : MonoBehaviour
    {
        /// <summary>
        /// Runs before OnEnable, so the lists and buttons that OnEnable binds handlers to are
        /// filled here. Because instance is assigned last, it stays null if any lookup above
        /// throws.
        /// </summary>
        private void Awake()
        {
            Debug.Log("aa1");

            enterQQ = transform.Find("EnterQQ").gameObject;

            //动画部分设置 气泡

            qiPaoList = new List<GameObject>();
            // qiPaoList and qiPaoBtnList are filled in the same order, so index 0 to 3 matches
            // QiPao1 to QiPao4. InitAnimation indexes qiPaoList directly up to 3, so it needs all
            // four entries.
            qiPaoList.Add(transform.Find("HbList/QiPao1/QiPao").gameObject);
            qiPaoList.Add(transform.Find("HbList/QiPao2/QiPao").gameObject);
            qiPaoList.Add(transform.Find("HbList/QiPao3/QiPao").gameObject);
            qiPaoList.Add(transform.Find("HbList/QiPao4/QiPao").gameObject);

            qiPaoBtnList = new List<GameObject>();
            qiPaoBtnList.Add(transform.Find("HbList/QiPao1/QiPao/HongBaoBtn").gameObject);
            qiPaoBtnList.Add(transform.Find("HbList/QiPao2/QiPao/HongBaoBtn").gameObject);
            qiPaoBtnList.Add(transform.Find("HbList/QiPao3/QiPao/HongBaoBtn").gameObject);
            qiPaoBtnList.Add(transform.Find("HbList/QiPao4/QiPao/HongBaoBtn").gameObject);

    

            //界面操作部分----------

            opBtn1 = transform.Find("OperaUI/Panel/OpBtn1").GetComponent<UIButton>();
            opBtn2 = transform.Find("OperaUI/Panel/OpBtn2").GetComponent<UIButton>();
            opBtn3 = transform.Find("OperaUI/Panel/OpBtn3").GetComponent<UIButton>();

            // opBtn4 gets TiXianGetHongBaoOnClick in OnEnable, not a handler named after the
            // button.
            opBtn4 = transform.Find("OperaUI/Panel/OpBtn4").GetComponent<UIButton>();
            opCenterBtn = transform.Find("OperaUI/Panel/OpCenterBtn").GetComponent<UIButton>();

            //每日任务按钮
            meiRiPanel = transform.Find("MeiRiPanel").gameObject;

            tiXianPanel = transform.Find("TiXianPanel").gameObject;

            // Cleared here as well as in OnEnable, so the shake popup starts unlocked.
            isOnClick = false;
            Debug.Log("aa2");
            instance = this;
        }
        /// <summary>
        /// Range(0, 10) on ints returns 0 to 9, so rolls 0 through 3 win. That is a 4 in 10 chance
        /// of one extra TouShi item, and SetTouShiAdd also updates the counter label.
        /// </summary>
        public void WinTouShiDaoJu()
        {
            int randomNum = UnityEngine.Random.Range(0, 10);
            if (randomNum <= 3)
            {
                ByteDance.Union.ToastManager.Instance.ShowToast("恭喜您赢得了一个透视道具！");
                SetTouShiAdd(1);
            }
        }
        public UITexture info_Icon;      //头像
        public UILabel info_Money;        //货币数目
        public UILabel info_Pow;     //体力

        public UIButton info_TiXianBtn;   //提现按钮
        public UIButton info_AddPowBtn;   //增加体力按钮


        public List<GameObject> qiPaoList;
        public List<GameObject> qiPaoBtnList;

        public UIButton tiXianBtn;
        public UIButton operJiaSuBtn;
        public UIButton operJiaoShuiBtn;
        public UIButton operShouHuoBtn;
        //摇摇树动画
        public GameObject tree;

        /// <summary>
        /// hbPossY[i] is the resting y of hbGOs[i]. SetHongBaoTween puts each packet back at that
        /// y, so both lists must have the same length and order.
        /// </summary>
        public List<float> hbPossY; //红包y坐标记录表
        public List<GameObject> hbGOs;

        public GameObject TanCuanPanelGO;//弹窗场景   

        /// <summary>
        /// Set by ShouHuoBtnOnClick and cleared by SetDelay after 1.5 s. Taps during that window
        /// skip the log, sound and popup but still replay the tree animation.
        /// </summary>
        public bool isOnClick;
        //提现界面提示信息
        public GameObject tiXianPanel;

        public UIButton IconFrameBtn;
        /// <summary>
        /// Holds the latest shake sequence, and each tap overwrites it without killing the previous
        /// one.
        /// </summary>
        private Sequence seq;

        public GameObject enterQQ;


        /// <summary>
        /// Assigned at the end of Awake, so other scripts see null until this object has awakened.
        /// </summary>
        public static UIMainPanel instance;

        /// <summary>
        /// All four bubble buttons share this handler. int.Parse throws if accountstatus is empty
        /// or not numeric, which stops the click before any gate. After the gates it opens the
        /// LingQu3 popup and pauses the game's coroutine through MainGameUI.
        /// </summary>
        public void QiPaoHongBaoOnClick(GameObject go)
        {
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击气泡红包", true);
            Debug.Log("汽泡红包OnClick");
            TanCuanPanel.tanCuanScript.ShowPanelByLingQu3();

            MainGameUI.instance.SetCorPause();
        }
        /// <summary>
        /// Started only by ShouHuoBtnOnClick. It opens the LingQu5 popup 1.5 s after the tap and
        /// then unlocks isOnClick.
        /// </summary>
        public IEnumerator SetDelay()
        {
            yield return new WaitForSeconds(1.5f);
            TanCuanPanel.tanCuanScript.ShowPanelByLingQu5();
            isOnClick = false;
        }
        /// <summary>
        /// The tree first stretches its sprite height from 569 to 589 over 0.1 s. It then swings on
        /// z to 12, -9, 6, -3 and 0 degrees at 0.1 s each, 0.5 s in all. Finally it shrinks back to
        /// 569 over 0.05 s and is set to height 569, zero rotation and position (0, -214, 0), so it
        /// ends in that pose.
        /// </summary>
        private void ShouHuoBtnOnClick(GameObject go)
        {
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            if (!isOnClick)
            {
                AndroidUnity.au.RequestServer("uploadLog", "", "log=点击收获按钮", true);
                isOnClick = true;
                SoundResScript.sound.PlaySound(1);
                StartCoroutine(SetDelay());
            }
            // Runs on every tap, including taps ignored by the isOnClick lock above.
            DOTween.To(() => 569, x =>
            {
                tree.GetComponent<UISprite>().height = x;
            }, 589, 0.1f).OnComplete(() =>
            {
                // Built inside the stretch's OnComplete, so the swing only starts after the 0.1 s
                // stretch.
                seq = DOTween.Sequence();
                seq.Append(tree.transform.DOLocalRotate(new Vector3(0f, 0f, 12f), 0.1f)).
                Append(tree.transform.DOLocalRotate(new Vector3(0f, 0f, -9f), 0.1f)).
                Append(tree.transform.DOLocalRotate(new Vector3(0f, 0f, 6f), 0.1f)).
                Append(tree.transform.DOLocalRotate(new Vector3(0f, 0f, -3f), 0.1f)).
                Append(tree.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f)).
                OnComplete(() =>
                {
                    DOTween.To(() => 589, x =>
                    {
                        tree.GetComponent<UISprite>().height = x;
                    }, 569, 0.05f).OnComplete(() =>
                    {
                        tree.GetComponent<UISprite>().height = 569;
                        tree.transform.localRotation = Quaternion.identity;
                        tree.transform.localPosition = new Vector3(0, -214, 0);
                    });
                });

                // Red packets start dropping when the stretch ends, alongside the swing rather
                // than after it. Each packet gets its list index so it can find its resting y.
                for (int i = 0; i < hbGOs.Count; i++)
                {
                    SetHongBaoTween(hbGOs[i], i);
                }
            });
        }

        /// <summary>
        /// Centres the four bubbles and tiXianBtn, then posts StartHBAnimation for each bubble and
        /// XianShiGO for the button. SetDoTween and SetDoTweenByXianShi read the same GameObject
        /// from objs[0] and post the message again when their move ends, so while they are bound to
        /// these messages each object keeps drifting.
        /// </summary>
        private void InitAnimation()
        {
            Debug.Log("aa3");

            Debug.Log("aa5");
            qiPaoList[0].transform.localPosition = Vector3.zero;
            qiPaoList[1].transform.localPosition = Vector3.zero;
            qiPaoList[2].transform.localPosition = Vector3.zero;
            qiPaoList[3].transform.localPosition = Vector3.zero;
            
            tiXianBtn.transform.localPosition = Vector3.zero;
            Debug.Log("aa6");
            EventMsgMgr.SendEvent(MessageDefine.StartHBAnimation, qiPaoList[0].gameObject);
            EventMsgMgr.SendEvent(MessageDefine.StartHBAnimation, qiPaoList[1].gameObject);
            EventMsgMgr.SendEvent(MessageDefine.StartHBAnimation, qiPaoList[2].gameObject);
            EventMsgMgr.SendEvent(MessageDefine.StartHBAnimation, qiPaoList[3].gameObject);
            EventMsgMgr.SendEvent(MessageDefine.XianShiGO, tiXianBtn.gameObject);
        }
        private void StartAnimation()
        {

        }
        public void SetUIAnchor()
        {

        }
        /// <summary>
        /// Assigning onClick with = replaces any earlier handler, so enabling the panel again does
        /// not stack callbacks. isOnClick is reset because disabling the object stops a running
        /// SetDelay, which would otherwise leave the lock set.
        /// </summary>
        private void OnEnable()
        {
            SetUIAnchor();

            for (int i=0; i < qiPaoBtnList.Count; i++)
            {
                UIEventListener.Get(qiPaoBtnList[i].gameObject).onClick = QiPaoHongBaoOnClick;
            }
            UIEventListener.Get(opBtn1.gameObject).onClick = opBtnOnClick1;
            UIEventListener.Get(opBtn2.gameObject).onClick = opBtnOnClick2;
            UIEventListener.Get(opBtn3.gameObject).onClick = opBtnOnClick3;
            UIEventListener.Get(opBtn4.gameObject).onClick = TiXianGetHongBaoOnClick;
            UIEventListener.Get(opCenterBtn.gameObject).onClick = OpCenterOnClick;
            UIEventListener.Get(enterQQ.gameObject).onClick = EnterQQOnClick;
            isOnClick = false;
            SetOpCenterCount();
        }

       
        /// <summary>
        /// Grants 5 items at most once a day. The day key is the network date written as the year
        /// followed by a two-digit month and day. For example, with a stored count of 3 and no key
        /// for today, the key is written as "1" and the count becomes 8. A count of 5 or more gets
        /// nothing and leaves the key unwritten, so a later call that day can still grant once the
        /// count drops below 5.
        /// </summary>
        public void SetOpCenterCount()
        {
            DateTime date = QianDaoPanel.GetNetDateTime();
            string dateStr = date.Year.ToString() + date.Month.ToString().PadLeft(2, '0') + date.Day.ToString().PadLeft(2, '0');
            string times = PlayerPrefs.GetString(GlobalOperate.GetUserData("id") + "_TouShiData_" + dateStr);

            int shengyu = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_TouShiData");

            if (shengyu < 5 && string.IsNullOrEmpty(times))
            {
                PlayerPrefs.SetString(GlobalOperate.GetUserData("id") + "_TouShiData_" + dateStr, "1");
                shengyu += 5;
                PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_TouShiData", shengyu);
            }
            // The label shows the count whether or not a grant happened.
            opCenterBtn.transform.Find("Sprite/Label").GetComponent<UILabel>().text = shengyu.ToString();
        }

        /// <summary>
        /// A negative count applies only when the stored count is above 0; otherwise the method
        /// returns false and writes nothing (count -1 on 0 gives false). A zero or positive count
        /// always applies and returns true. After writing, the value is read back from PlayerPrefs
        /// before it goes to the label.
        /// </summary>
        public bool SetTouShiAdd(int count)
        {
            int shengyu = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_TouShiData");

            if (count<0)
            {
                if(shengyu>0)
                {
                    shengyu += count;
                    PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_TouShiData", shengyu);
                    shengyu = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_TouShiData");
                    opCenterBtn.transform.Find("Sprite/Label").GetComponent<UILabel>().text = shengyu.ToString();
                    return true;
                }
                return false;
            }
            shengyu += count;
            PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_TouShiData", shengyu);
            shengyu = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_TouShiData");
            opCenterBtn.transform.Find("Sprite/Label").GetComponent<UILabel>().text = shengyu.ToString();
            return true;
        }
        /// <summary>
        /// Clears the selection and restores the normal sprite without refunding the item that
        /// selecting spent.
        /// </summary>
        public void SetOpCenterInit()
        {
            isSelect = false;
            opCenterBtn.GetComponent<UIButton>().normalSprite = "fpds_zjm_tsdj";
        }
        /// <summary>
        /// Toggles the item selection. Selecting spends one item and is refused with a toast when
        /// the stored count is 0 or less. Deselecting refunds that item, but only while
        /// GameDataValue.canClick is true; otherwise the item counts as in use and stays spent.
        /// </summary>
        public void OpCenterOnClick(GameObject go)
        {
            if (!isSelect)
            {
                if (PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_TouShiData") <= 0)
                {
                    ByteDance.Union.ToastManager.Instance.ShowToast("道具不足！");
                    return;
                }
                isSelect = true;
                opCenterBtn.GetComponent<UIButton>().normalSprite = "yixuan";
                SetTouShiAdd(-1);
            }
            else
            {
                if (!GameDataValue.canClick)
                {
                    ByteDance.Union.ToastManager.Instance.ShowToast("道具正在使用！");
                    return;
                }
                isSelect = false;
                opCenterBtn.GetComponent<UIButton>().normalSprite = "fpds_zjm_tsdj";
                SetTouShiAdd(1);
            }
        }
        public UIButton opBtn1;
        public UIButton opBtn2;
        public UIButton opBtn3;

        public UIButton opBtn4;
        public UIButton opCenterBtn;
        /// <summary>
        /// True between a paid selection in OpCenterOnClick and its refund or a call to
        /// SetOpCenterInit.
        /// </summary>
        public bool isSelect;

        public GameObject meiRiPanel;
        /// <summary>
        /// Has no account or SetIsCanBtn gate, unlike most other handlers.
        /// </summary>
        public void opBtnOnClick3(GameObject go)
        {
            transform.Find("XingYunPanel").gameObject.SetActive(true);
            MainGameUI.instance.SetCorPause();
        }
        public void opBtnOnClick2(GameObject go)
        {
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击限时任务按钮", true);
            // Opening only when inactive means repeated taps do not pause the game's coroutine
            // again.
            if (!meiRiPanel.gameObject.activeSelf)
            {

                meiRiPanel.gameObject.SetActive(true);
                MainGameUI.instance.SetCorPause();
            }
        }
        public void opBtnOnClick1(GameObject go)
        {
            transform.Find("QianDaoPanel").gameObject.SetActive(true);
            MainGameUI.instance.SetCorPause();
        }
        /// <summary>
        /// The check is on the inner EnterQQPanel/Panel child, not on EnterQQPanel itself.
        /// </summary>
        private void EnterQQOnClick(GameObject go)
        {
            if (!transform.Find("EnterQQPanel/Panel").gameObject.activeSelf)
            {
                AndroidUnity.au.RequestServer("uploadLog", "", "log=点击主界面加群按钮", true);
                transform.Find("EnterQQPanel").GetComponent<EnterQQPanel>().ShowQQLoad(false);
                MainGameUI.instance.SetCorPause();
            }
        }


        /// <summary>
        /// Expects objs[0] to be a JSON string. errcode 0 means success, and any other number shows
        /// errmsg in the failure toast. int.Parse throws if errcode is missing or not numeric.
        /// </summary>
        private void BindQQCallBack(object[] objs)
        {
            string str = objs[0] as string;

            Debug.Log(str);

            Debug.Log("GetQQDirectoryCallBackBindQQCallBack:" + str.ToString());
            string errcode = JsonOperation.GetJsonData(str, "errcode");
            Debug.Log(errcode);
            if (int.Parse(errcode) == 0)
            {
                Debug.Log("绑定成功");
                ByteDance.Union.ToastManager.Instance.ShowToast("QQ绑定成功。");
            }
            else
            {
                string errmsg = JsonOperation.GetJsonData(str, "errmsg");
                Debug.Log("BindQQCallBack:出错" + errmsg);
                ByteDance.Union.ToastManager.Instance.ShowToast("QQ绑定失败：" + errmsg);
            }
        }
        private void InfoPanelOnClick(GameObject go)
        {
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击主界面的头像", true);
            transform.Find("InfoPanel").gameObject.SetActive(true);
        }
        private void AddPowOnClick(GameObject go)
        {
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击增加体力按钮", true);
            TanCuanPanel.tanCuanScript.ShowPanelByLingQu4();
        }

        /// <summary>
        /// Called from Start. SetTouXiang runs as a coroutine on this component, so it stops if
        /// this object is disabled. Only when GetIsPut() is false are the banner, interstitial, ad
        /// view and QQ entry shown.
        /// </summary>
        public void SetUIInfo()
        {
            Debug.Log(MainInfoPanel.instance);
            StartCoroutine(MainInfoPanel.instance.SetTouXiang());
            MainInfoPanel.instance.SetHongBao();
            MainInfoPanel.instance.SetLv();
            MainInfoPanel.instance.SetTiLi();
            MainInfoPanel.instance.ShowUI();
            if (!AndroidUnity.au.GetIsPut())
            {
                Debug.Log("这里设置SetBanner");
                SetBanner();
                GlobalOperate.ShowChaQuanPing(1);
                GlobalOperate.ShowHideADView(true, false);
                ShowQQEnter();
            }
        }

        /// <summary>
        /// A show_qq value of "0" hides the entry and "1" shows it. An empty value maps to -1, and
        /// -1 or any other number leaves enterQQ as it is; a non-numeric value makes int.Parse
        /// throw.
        /// </summary>
        public void ShowQQEnter()
        {
            string showQQ = GlobalOperate.GetUserData("show_qq");

            int showQQType = int.Parse(showQQ == "" ? "-1" : showQQ);
            if (showQQType == 0)
            {
                enterQQ.gameObject.SetActive(false);
            }
            else if (showQQType == 1)
            {
                enterQQ.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Same info refresh as SetUIInfo, but without the banner, ads or QQ entry.
        /// </summary>
        public void SetUIInfoNoBanner()
        {
            StartCoroutine(MainInfoPanel.instance.SetTouXiang());
            MainInfoPanel.instance.SetHongBao();
            MainInfoPanel.instance.SetLv();
            MainInfoPanel.instance.SetTiLi();
            MainInfoPanel.instance.ShowUI();
        }

        public void SetBanner()
        {
            BannerAdMng.ShowBanner();
        }


        //提现弹窗-----------------------------
        private void TiXianGetHongBaoOnClick(GameObject go)
        {
            // Bound to opBtn4. It opens XianShiPanel only when closed and sends the same log text
            // as opBtnOnClick2.
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击限时任务按钮", true);
            if (!transform.Find("XianShiPanel").gameObject.activeSelf)
            {
                transform.Find("XianShiPanel").gameObject.SetActive(true);
                MainGameUI.instance.SetCorPause();
            }
        }

        /// <summary>
        /// Toggles tiXianPanel on each tap that passes both gates.
        /// </summary>
        private void TiXianBtnOnClick(GameObject go)
        {
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击提现按钮", true);
            if (tiXianPanel.gameObject.activeSelf)
            {
                tiXianPanel.gameObject.SetActive(false);
            }
            else
            {
                tiXianPanel.gameObject.SetActive(true);
                
            }
        }
        /// <summary>
        /// Opens the LingQu2 popup after the account and button gates.
        /// </summary>
        private void JiaoShuiBtnOnClick(GameObject go)//浇水功能
        {
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击浇水按钮", true);
            TanCuanPanel.tanCuanScript.ShowPanelByLingQu2();
        }
        /// <summary>
        /// Opens the LingQu1 popup after the account and button gates.
        /// </summary>
        private void JiaSuBtnOnClick(GameObject go)//加速功能
        {
            if (int.Parse(GlobalOperate.GetUserData("accountstatus")) == 2)
            {
                return;
            }
            if (!GlobalOperate.SetIsCanBtn())
            {
                return;
            }
            AndroidUnity.au.RequestServer("uploadLog", "", "log=点击加速按钮", true);
            TanCuanPanel.tanCuanScript.ShowPanelByLingQu1();
        }




        /// <summary>
        /// Moves objs[0] linearly to a random local y between -40 and 400 over 10 to 15 s. It then
        /// posts XianShiGO with the same object, so a bound handler can repeat the move.
        /// </summary>
        private void SetDoTweenByXianShi(object[] objs)
        {
            GameObject go = objs[0] as GameObject;

            float y = UnityEngine.Random.Range(-40f, 400f);
            float time = UnityEngine.Random.Range(10f, 15f);

            go.transform.DOLocalMoveY(y, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                EventMsgMgr.SendEvent(MessageDefine.XianShiGO, go);
            });
        }
        /// <summary>
        /// Shows the packet and drops it to a random y between -200 and -220 over 0.7 to 1.4 s. An
        /// empty sequence then gives a 1 s pause before the packet is hidden and its y is restored
        /// from hbPossY[index], keeping x and z.
        /// </summary>
        public void SetHongBaoTween(GameObject go, int index)
        {
            go.SetActive(true);
            float y = UnityEngine.Random.Range(-200f, -220);
            float time = UnityEngine.Random.Range(0.7f, 1.4f);

            go.transform.DOLocalMoveY(y, time).OnComplete(() =>
            {
                Sequence sequence = DOTween.Sequence();
                sequence.AppendInterval(1f).OnComplete(() =>
                {
                    go.SetActive(false);
                    go.transform.localPosition = new Vector3(go.transform.localPosition.x, hbPossY[index], go.transform.localPosition.z);
                });
            });
        }
        /// <summary>
        /// Moves objs[0] linearly to a random point within 35 units of the origin on x and y, with
        /// z set to 0, over 3 to 5 s. It then posts StartHBAnimation again for the same object.
        /// </summary>
        private void SetDoTween(object[] objs)
        {
            GameObject go = objs[0] as GameObject;

            float x = UnityEngine.Random.Range(-35f, 35);
            float y = UnityEngine.Random.Range(-35f, 35);
            float time = UnityEngine.Random.Range(3f, 5f);

            go.transform.DOLocalMove(new Vector3(x, y, 0), time).SetEase(Ease.Linear).OnComplete(() =>
            {
                EventMsgMgr.SendEvent(MessageDefine.StartHBAnimation, go);
            });
        }

        private void OnDisable()
        {

        }
        /// <summary>
        /// Runs after Awake and the first OnEnable, so handlers are bound before the info panel and
        /// ads appear.
        /// </summary>
        void Start()
        {
            SetUIInfo();
        }

        /// <summary>
        /// Shows cashnum with the 元 suffix in the money label, and zuanshi in the label named
        /// info_Pow.
        /// </summary>
        public void SetUserData()
        {
            info_Money.text = GlobalOperate.GetUserData("cashnum") + "元";
            info_Pow.text = GlobalOperate.GetUserData("zuanshi");
        }
        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
        }
    }


}
