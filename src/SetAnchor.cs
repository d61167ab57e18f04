/*
 * Finds the Info child and exposes itself as the static instance. At Start it reads the Android
 * status bar height through a static call on AndroidUnity's Java object and logs it, then reads
 * the scene size from SetSceneSize.
 */
using ET;
using UnityEngine;

public class SetAnchor : MonoBehaviour
{

    public static SetAnchor instance;
    public GameObject infoGO;
    void Awake()
    {
        infoGO = transform.Find("Info").gameObject;
        instance = this;
    }

    void Start()
    {
        SetAnchorSize();
    }

    public void SetAnchorSize()
    {
        float androidTopHeight = 0;
        if ( Application.platform == RuntimePlatform.Android)
        {
            androidTopHeight = AndroidUnity.au.GetAndroidJO().CallStatic<float>("getStatusBarHeight");
            Debug.Log("getStatusBarHeight的高度为：" + androidTopHeight);
        }
        float h = SetSceneSize.s_h;
        float w = SetSceneSize.s_w;
    }
    void Update()
    {

    }
}
