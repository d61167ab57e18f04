/*
 * Drives a popup with three alternative pages. Awake finds the pages and buttons by child path and
 * wires both buttons to hide the popup. ShowPanel1 starts a countdown label; when it reaches zero,
 * a chance roll may show an ad after a delay read from user data. Every Show method shows one page
 * and calls SetCorPause on MainGameUI.instance. Closing kills the countdown so a hidden popup does
 * not roll for an ad.
 */
using DG.Tweening;
using ET;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 三级界面
/// </summary>
public class ThreeLevelPanel : MonoBehaviour
{
    public GameObject threeLevelPanel;
    public GameObject goPanel1;
    public GameObject goPanel2;
    public GameObject goPanel3;


    public GameObject closeBtn;
    public GameObject confirmBtn;
    public UILabel p_one_title2;




    #region 颜色
    public const string red = "[FF0000]";//红色
    public const string blue = "[0000FF]";//蓝色
    public const string white = "[FFFFFF]";//白色
    public const string zongse = "[4A0303]";//棕色
    public const string huise = "[5E5858]";//灰色

    #endregion

    public static ThreeLevelPanel instance;

    /// <summary>
    /// Awake must run before any Show call, since those methods use the fields found here.
    /// </summary>
    private void Awake()
    {
        instance = this;


        threeLevelPanel = transform.Find("Panel").gameObject;
        goPanel1 = threeLevelPanel.transform.Find("Panel1").gameObject;
        goPanel2 = threeLevelPanel.transform.Find("Panel2").gameObject;
        goPanel3 = threeLevelPanel.transform.Find("Panel3").gameObject;

        p_one_title2 = goPanel1.transform.Find("Title2").gameObject.GetComponent<UILabel>();


        closeBtn = threeLevelPanel.transform.Find("CloseBtn").gameObject;
        confirmBtn = threeLevelPanel.transform.Find("ConfirmBtn").gameObject;


        UIEventListener.Get(closeBtn.gameObject).onClick = closeBtnCallBack;
        UIEventListener.Get(confirmBtn.gameObject).onClick = this.confirmBtnCallBack;
    }

    private void confirmBtnCallBack(GameObject go)
    {
        threeLevelPanel.gameObject.SetActive(false);
        // Killing the tween stops a countdown that is still running from reaching zero and rolling
        // for an ad after the popup has closed.
        countdown.Kill();
    }
    private void closeBtnCallBack(GameObject go)
    {
        threeLevelPanel.gameObject.SetActive(false);
        countdown.Kill();
    }

    DG.Tweening.Tweener countdown;
    public void SetTime(int seconds, float duration)
    {
        // Kill any running countdown so that two tweens never write the same label.
        if (countdown != null)
        {
            countdown.Kill();
        }
        int secondsLeft = seconds;
        // Makes the ad roll happen at most once per countdown, even if the setter sees zero more
        // than once.
        bool isShowAd = false;
        // Tweens the integer secondsLeft linearly from seconds down to 0 over duration seconds and
        // rewrites the label on each update; SetTime(5, 5) steps through 5, 4 and so on to 0 at
        // about one per second.
        countdown = DG.Tweening.DOTween.
            To(() => { return secondsLeft; },
            value => {

                secondsLeft = value;
             p_one_title2.text = "账号禁看广告：" + secondsLeft.ToString() + "秒";
            if (secondsLeft <= 0&&!isShowAd)
            {
                isShowAd = true;
                SetShowAdByRate();
            }
        },
        0, duration).SetEase(DG.Tweening.Ease.Linear).OnComplete(delegate ()
            {
                Debug.Log("44444444444");
            });

    }

    public void SetShowAdByRate()
    {
        string readRate = ET.GlobalOperate.GetUserData("videoInsertRate");
        if (string.IsNullOrEmpty(readRate))
        {
            readRate = "0";
        }
        // Random.Range with int bounds returns 1 to 99, and the ad runs only when the draw exceeds
        // rate. A rate of 30 shows it for 69 of 99 draws, 0 always shows it, and 99 or more never
        // does.
        int rate = int.Parse(readRate);
        int randomNum = Random.Range(1, 100);
        Debug.Log("SetShowAdByRate：设定概率为" + readRate + "实际获取的概率为：" + randomNum);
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
        // Seconds to wait before the ad call, 1 when nothing is stored.
        float delay = float.Parse(time);
        yield return new WaitForSeconds(delay);
        Debug.Log("SetShowAdByRate：rate--->" + time);
        ET.GlobalOperate.ShowChaQuanPing(0);
        Debug.Log("SetShowAdByRate：rate--->" + time);
    }

    public void ShowPanel1(int t = 0)
    {

        // The count and the duration are both t, so the label drops by one each second.
        SetTime(t, t);
        goPanel1.gameObject.SetActive(false);
        goPanel2.gameObject.SetActive(false);
        goPanel3.gameObject.SetActive(false);
        goPanel1.SetActive(true);
        threeLevelPanel.gameObject.SetActive(true);
        MainGameUI.instance.SetCorPause();

    }

    public void ShowPanel2()
    {
        goPanel1.gameObject.SetActive(false);
        goPanel2.gameObject.SetActive(false);
        goPanel3.gameObject.SetActive(false);
        goPanel2.SetActive(true);
        threeLevelPanel.gameObject.SetActive(true);
        MainGameUI.instance.SetCorPause();

    }

    public void ShowPanel3()
    {
        goPanel1.gameObject.SetActive(false);
        goPanel2.gameObject.SetActive(false);
        goPanel3.gameObject.SetActive(false);
        goPanel3.SetActive(true);
        threeLevelPanel.gameObject.SetActive(true);
        MainGameUI.instance.SetCorPause();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
