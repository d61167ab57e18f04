/*
 * Shows the outcome of a withdrawal request each time the panel is enabled. OnEnable reads the
 * message, amount, state and type from the TiXianPanel two levels up and toggles child objects. A
 * success shows the message with a continue button; a failure shows it over the apply background.
 * On Android, enabling closes the banner and may roll for an interstitial ad, and disabling
 * restores the ad view and banner.
 */
using ET;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TiXianShengQingPanel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetShowAdByRate()
    {
        string readRate = ET.GlobalOperate.GetUserData("videoInsertRate");
        if (string.IsNullOrEmpty(readRate))
        {
            readRate = "0";
        }
        int rate = int.Parse(readRate);
        int randomNum = Random.Range(1, 100);
        Debug.Log("SetShowAdByRate：设定概率为" + readRate + "实际获取的概率为：" + randomNum);
        // An empty stored rate counts as 0, so the delayed ad then always follows.
        if (randomNum > rate)
        {
            StartCoroutine(ShowAd());
        }
    }

    IEnumerator ShowAd()
    {
        string time = ET.GlobalOperate.GetUserData("videoInsertTime");
        if (string.IsNullOrEmpty(time))
        {
            time = "1";
        }
        Debug.Log("SetShowAdByRate：rate" + time);
        float delay = float.Parse(time);
        // A stored value of "2" waits two seconds before the ad call.
        yield return new WaitForSeconds(delay);
        Debug.Log("SetShowAdByRate：rate--->" + time);
        ET.GlobalOperate.ShowChaQuanPing(0);
        Debug.Log("SetShowAdByRate：rate--->" + time);
    }

    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // If cashfirst is empty or not numeric, the parse throws here and the ad roll is
            // skipped. The catch logs the message, the banner is already closed, and the rest of
            // OnEnable still runs.
            try
            {
                BannerAdMng.CloseBanner();
                Debug.Log(" BannerAdMng.CloseBanner()   011113ZZ3");
                ET.GlobalOperate.ShowHideADView(true, true);
                Debug.Log(" BannerAdMng.CloseBanner()   011113ZZ2");
                // Only a positive cashfirst value leads to the ad roll.
                if (int.Parse(ET.GlobalOperate.GetUserData("cashfirst")) > 0)
                {
                    Debug.Log(" BannerAdMng.CloseBanner()   013ZZ1");
                    SetShowAdByRate();
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(" BannerAdMng.CloseBanner()   013ZZ1Message"+ex.Message);
            }
            
        }
        else
        {
            Debug.Log(" BannerAdMng.CloseBanner()   011113YYYY");
        }
        Debug.Log(" BannerAdMng.CloseBanner()   011113XXXX");
        ET.GlobalOperate.SetUIID(transform.Find("PlayerID").GetComponent<UILabel>());
        // The result must already be set on the grandparent TiXianPanel before this panel is
        // enabled, since it is read only here.
        ET.TiXianPanel tiXianPanel = transform.parent.parent.GetComponent<ET.TiXianPanel>();
        string msg = tiXianPanel.msg;
        string txMoney = tiXianPanel.txMoney;
        int txState = tiXianPanel.txState;
        int type = tiXianPanel.type;
        // Assigning onClick replaces any earlier handler, so enabling the panel again does not
        // stack callbacks.
        UIEventListener.Get(transform.Find("CloseBtn").gameObject).onClick = CloseOnClick;
        // Both type branches build the same layout. They differ in which static counter a success
        // increments and whether the go-to button shows on failure.
        if (type == 1)
        {
            if (txState == 1)//成功
            {
                // The return below skips the failure layout.
                TiXianPanel.tiXianCount++;
                transform.Find("BG_apply").gameObject.SetActive(false);
                transform.Find("BG_cg").gameObject.SetActive(true);
                transform.Find("spriteCG").gameObject.SetActive(true);
                transform.Find("Money1").gameObject.SetActive(false);
                transform.Find("Msg1").GetComponent<UILabel>().text = msg;
                transform.Find("Msg1").gameObject.SetActive(true);
                transform.Find("Msg2").gameObject.SetActive(false);

                UIEventListener.Get(transform.Find("JiXuBtn").gameObject).onClick = JiXuBtnOnClick;
                transform.Find("JiXuBtn").gameObject.SetActive(true);

                transform.Find("QianWangBtn").gameObject.SetActive(false);
                return;
            }
            //失败
            transform.Find("BG_apply").gameObject.SetActive(true);
            transform.Find("BG_cg").gameObject.SetActive(false);
            transform.Find("spriteCG").gameObject.SetActive(false);
            // The amount text is filled in, but Money1 stays hidden in both failure layouts.
            transform.Find("Money1").GetComponent<UILabel>().text = txMoney + "元";
            transform.Find("Money1").gameObject.SetActive(false);
            transform.Find("Msg2").GetComponent<UILabel>().text = msg;
            transform.Find("Msg1").gameObject.SetActive(false);
            transform.Find("Msg2").gameObject.SetActive(true);
            UIEventListener.Get(transform.Find("QianWangBtn").gameObject).onClick = QianWangBtnOnClick;

            transform.Find("JiXuBtn").gameObject.SetActive(false);
            // A type 1 failure shows neither button, leaving only the close button.
            transform.Find("QianWangBtn").gameObject.SetActive(false);
        }
        else
        {
            if (txState == 1)//成功
            {
                TiXianPanel.shiWanCount++;
                transform.Find("BG_apply").gameObject.SetActive(false);
                transform.Find("BG_cg").gameObject.SetActive(true);
                transform.Find("spriteCG").gameObject.SetActive(true);
                transform.Find("Money1").gameObject.SetActive(false);
                transform.Find("Msg1").GetComponent<UILabel>().text = msg;
                transform.Find("Msg1").gameObject.SetActive(true);
                transform.Find("Msg2").gameObject.SetActive(false);

                UIEventListener.Get(transform.Find("JiXuBtn").gameObject).onClick = JiXuBtnOnClick;
                transform.Find("JiXuBtn").gameObject.SetActive(true);

                transform.Find("QianWangBtn").gameObject.SetActive(false);
                return;
            }
            //失败
            transform.Find("BG_apply").gameObject.SetActive(true);
            transform.Find("BG_cg").gameObject.SetActive(false);
            transform.Find("spriteCG").gameObject.SetActive(false);
            transform.Find("Money1").GetComponent<UILabel>().text = txMoney + "元";
            transform.Find("Money1").gameObject.SetActive(false);
            transform.Find("Msg2").GetComponent<UILabel>().text = msg;
            transform.Find("Msg1").gameObject.SetActive(false);
            transform.Find("Msg2").gameObject.SetActive(true);
            UIEventListener.Get(transform.Find("QianWangBtn").gameObject).onClick = QianWangBtnOnClick;

            transform.Find("JiXuBtn").gameObject.SetActive(false);
            // Here the go-to button is visible, and its handler opens XianShiPanel.
            transform.Find("QianWangBtn").gameObject.SetActive(true);
        }
    }
    void QianWangBtnOnClick(GameObject go)
    {
        // When SetIsCanBtn returns false, the click is ignored.
        if (!ET.GlobalOperate.SetIsCanBtn())
        {
            return;
        }
        gameObject.SetActive(false);
        // XianShiPanel is looked up three levels above this panel and activated only if it is not
        // already active.
        if (!transform.parent.parent.parent.Find("XianShiPanel").gameObject.activeSelf)
        {
            transform.parent.parent.parent.Find("XianShiPanel").gameObject.SetActive(true);
        }

    }
    void JiXuBtnOnClick(GameObject go)
    {
        if (!ET.GlobalOperate.SetIsCanBtn())
        {
            return;
        }
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Unlike the other two buttons, closing is not gated by SetIsCanBtn.
    /// </summary>
    void CloseOnClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {

        // Reverses the Android ad changes made in OnEnable, passing false where OnEnable passed
        // true.
        if (Application.platform == RuntimePlatform.Android)
        {
            ET.GlobalOperate.ShowHideADView(false, true);
            BannerAdMng.ShowBanner();
        }
    }



}
