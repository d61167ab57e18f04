/*
 * Caches four reward bubbles and their envelope buttons from fixed child paths and publishes
 * itself through the static instance. It hides every bubble when AndroidUnity reports GetIsPut as
 * true, once at Start and again whenever SHowUIIsPut is called.
 */
using ET;
using UnityEngine;

public class QiPaoPanel : MonoBehaviour
{
    public GameObject qiPao1;
    public GameObject qiPao2;
    public GameObject qiPao3;
    public GameObject qiPao4;
    public UIButton qiPaoBtn1;
    public UIButton qiPaoBtn2;
    public UIButton qiPaoBtn3;
    public UIButton qiPaoBtn4;
    public static QiPaoPanel instance;
    /// <summary>
    /// Each Find assumes the child path exists; a missing child makes the .gameObject access throw,
    /// so renaming a bubble in the prefab must be matched here.
    /// </summary>
    void Awake()
    {
        qiPao1 = transform.Find("QiPao1").gameObject;
        qiPao2 = transform.Find("QiPao2").gameObject;
        qiPao3 = transform.Find("QiPao3").gameObject;
        qiPao4 = transform.Find("QiPao4").gameObject;
        qiPaoBtn1 = transform.Find("QiPao1/QiPao/HongBaoBtn").gameObject.GetComponent<UIButton>();
        qiPaoBtn2 = transform.Find("QiPao2/QiPao/HongBaoBtn").gameObject.GetComponent<UIButton>();
        qiPaoBtn3 = transform.Find("QiPao3/QiPao/HongBaoBtn").gameObject.GetComponent<UIButton>();
        qiPaoBtn4 = transform.Find("QiPao4/QiPao/HongBaoBtn").gameObject.GetComponent<UIButton>();
        instance = this;
    }
    /// <summary>
    /// This only ever hides: a false result leaves the bubbles in whatever state they already have.
    /// </summary>
    public void SHowUIIsPut()
    {
        if (AndroidUnity.au.GetIsPut())
        {
            qiPao1.gameObject.SetActive(false);
            qiPao2.gameObject.SetActive(false);
            qiPao3.gameObject.SetActive(false);
            qiPao4.gameObject.SetActive(false);
        }
    }
    void Start()
    {
        SHowUIIsPut();
    }

    void EnterQQOnClick(GameObject go)
    {
    }

    public void ShowEnterQQ()
    {
    }

    void Update()
    {
        
    }
}
