/*
 * Shows an app-update prompt with agree and decline buttons; ShowUpdateUI must be called to store
 * the URL and wire both buttons before the panel is activated. Both actions only do something on
 * Android: agreeing passes the URL to a static Java method, declining quits the app, and both log
 * everywhere.
 */
using UnityEngine;

public class UpdateGamePanel : MonoBehaviour {
    public string url = "";

    void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowUpdateUI(string url)
    {
        this.url = url;
        UIEventListener.Get(transform.Find("Panel/AgreeBtn").gameObject).onClick = AgreeBtnOnClick;

        UIEventListener.Get(transform.Find("Panel/DontAgreeBtn").gameObject).onClick = DontAgreeBtnOnClick;
        gameObject.SetActive(true);
    }

    void DontAgreeBtnOnClick(GameObject go)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.Quit();
        }
        Debug.Log("取消游戏更新");
    }

    void AgreeBtnOnClick(GameObject go)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ET.AndroidUnity.au.GetAndroidJO().CallStatic("UpdateUnityGame", url);
        }
        Debug.Log("开始游戏更新");
    }

}
