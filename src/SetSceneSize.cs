/*
 * Fits the NGUI root to the device screen. On Awake it stores the screen size in static fields and
 * sets the parent UIRoot's manual size to it. It then scales this object uniformly by the smaller
 * of the width and height ratios against a 750 by 1334 layout. Other code can read the static
 * ratios once Awake has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetSceneSize : MonoBehaviour
{
    public static int width;
    public static int height;
    public static float s_w;
    public static float s_h;
    public static float scale;
    public static float s_h_1;
    public static float d_s_w;
    public static float d_s_h;

    // Use this for initialization
    void Awake()
    {
        width = Screen.width;
        height = Screen.height;
        transform.parent.GetComponent<UIRoot>().manualWidth = width;//当前使用的分辨率
        transform.parent.GetComponent<UIRoot>().manualHeight = height;

        Debug.Log(width);
        Debug.Log(height);

        // Example at 1080x2340: s_w is 1.44 and s_h is about 1.754, so scale is 1.44 and the
        // layout fits the width.
        s_w = width / 750.0f;
        s_h = height / 1334.0f;

        d_s_w = 750.0f / width;
        d_s_h = 1334.0f / height;

        if (s_w > s_h)
        {
            scale = s_h;
        }
        else
        {
            scale = s_w;
        }

        transform.localScale = new Vector3(scale, scale, 1f);

        Debug.Log("-=-=-==width=========================" + width.ToString());
        Debug.Log("-=-=-==height=========================" + height.ToString());
        Debug.Log("-=-=-===========================" + scale.ToString());

        // The design height after scaling, for example 1.44 times 1334, about 1921.
        s_h_1 = scale * 1334.0f;
        // These two login-panel images are found by path and get the same scale, so Awake fails if
        // either path is missing.
        transform.Find("UI/UILoginPanel/XieYiPanel/Canvas/Image").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1f);
        transform.Find("UI/UILoginPanel/YinSiPanel/Canvas/Image").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1f);
    }
    IEnumerator SetScreen()
    {
        transform.localScale = new Vector3(scale, scale, 1f);
        yield return null;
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
