// The start of the app, the login screen and its agreement, the sign-in, and two rules the whole
// game rests on: the click throttle and the 60001 (sign-in no longer valid) reply.
using System.Collections.Generic;
using ByteDance.Union;
using ET;
using UnityEngine;
using Xunit;

public class LoginTests
{
    const string AgreeFirst = "请查看并同意用户协议和隐私政策！";
    const string NeedPermissions = "应用需要相应的权限，否则无法正常使用！";

    /// <summary>Collects the log lines raised while it is in use.</summary>
    sealed class LogCapture : System.IDisposable
    {
        public readonly List<string> Lines = new List<string>();
        public LogCapture() { Application.logMessageReceived += Add; }
        void Add(string text, string stack, LogType type) { Lines.Add(text); }
        public void Dispose() { Application.logMessageReceived -= Add; }
    }

    [Fact]
    public void Start_ShowsLoginAndAgreement_FitsScreen_ReadsStatusBar()
    {
        using LogCapture logs = new LogCapture();
        try
        {
            Screen.width = 1080; Screen.height = 2340;   // s_w 1.44 < s_h 1.754: fits the width
            Play.Start();
            Assert.True(Play.Active("UILoginPanel/XieYiDilog"));
            Assert.True(Play.Active("UILoginPanel/WXLogin"));
            Assert.False(Play.Toggle("XieYiCheck"));
            Assert.False(Play.Active("UILoginPanel/Mask"));
            Assert.False(Play.Active("UILoginPanel/ProgressBar"));
            Assert.False(Play.Active("UIMainPanel"));
            UIRoot root = GameObject.Find("UI Root").GetComponent<UIRoot>();
            Assert.Equal(1080, root.manualWidth);
            Assert.Equal(2340, root.manualHeight);
            Assert.Equal(1.44f, Play.Find("UI Root/Scene").transform.localScale.x, 3);
            Assert.Equal(1.44f, GameObject.Find("UI Root").transform.Find("Scene/UI/UILoginPanel/YinSiPanel/Canvas/Image").localScale.y, 3);

            AndroidPhone.Settings.statusBarHeight = 63;
            Play.SignIn();
            Assert.Contains("getStatusBarHeight的高度为：63", logs.Lines);

            Screen.width = 1080; Screen.height = 1334;   // s_w 1.44 > s_h 1: fits the height
            Play.Start();
            Assert.Equal(1334, GameObject.Find("UI Root").GetComponent<UIRoot>().manualHeight);
            Assert.Equal(1f, Play.Find("UI Root/Scene").transform.localScale.x, 3);
        }
        finally
        {
            Screen.width = 1080; Screen.height = 2340;
        }
    }

    [Fact]
    public void AgreementDialog_AndItsTextViews()
    {
        Play.Start();
        // Both text views open from the dialog and from the login screen; Agree closes them, Don't agree quits.
        foreach (string[] v in new[] { new[] { "XieYiCheLue/YongHuBtn", "XieYiPanel" }, new[] { "XieYiCheLue/YinSiBtn", "YinSiPanel" },
                                       new[] { "UILoginPanel/YongHuXieYi", "XieYiPanel" }, new[] { "UILoginPanel/YinSiZhengChe", "YinSiPanel" } })
        {
            Play.Click(v[0]);
            Assert.True(Play.Active("UILoginPanel/" + v[1]), v[0]);
            Play.Click(v[1] + "/Canvas/Image/DontAgreeBtn");
            Assert.True(Application.quitRequested, v[0]);
            Application.quitRequested = false;
            Play.Click(v[1] + "/Canvas/Image/AgreeBtn");
            Assert.False(Play.Active("UILoginPanel/" + v[1]), v[0]);
        }
        Assert.False(Application.quitRequested);
        Play.Click("XieYiCheLue/DontAgreeBtn");
        Assert.True(Application.quitRequested);

        // Agree: the dialog closes, the check is ticked (normal build) and the choice is kept.
        Application.quitRequested = false;
        Play.Click("XieYiCheLue/AgreeBtn");
        Assert.False(Play.Active("XieYiDilog"));
        Assert.True(Play.Toggle("XieYiCheck"));
        Assert.Equal("Agreee", PlayerPrefs.GetString("YongHuXieYi"));

        // The review build leaves the check for the player to tick.
        Play.Start(isPut: true);
        Play.Click("XieYiCheLue/AgreeBtn");
        Assert.False(Play.Active("XieYiDilog"));
        Assert.False(Play.Toggle("XieYiCheck"));
    }

    [Fact]
    public void SignIn_NeedsAgreementAndPermissions_ThenReachesMainScreen()
    {
        Play.Start();
        AndroidPhone.Settings.permissionsGranted = false;
        Play.Click("XieYiCheLue/AgreeBtn");
        Play.Click("XieYiCheck");                     // untick
        Play.Click("WXLogin");
        Assert.Equal(AgreeFirst, Play.Toast);

        Play.Click("XieYiCheck");
        Play.Click("WXLogin");                        // the phone asks, the player refuses
        Play.Wait(0.5f);
        Assert.Equal(NeedPermissions, Play.Toast);
        Assert.False(GlobalOperate.isLogin);

        AndroidPhone.Settings.permissionsGranted = true;
        AndroidPhone.Settings.wxCode = "";            // the WeChat sign-in is cancelled
        Play.Click("WXLogin");
        Play.Wait(1);
        Assert.Equal("微信登录失败", Play.Toast);
        Assert.True(Play.Active("UILoginPanel/WXLogin"));
        Assert.False(Play.Active("UILoginPanel/Mask"));
        Assert.False(GlobalOperate.isLogin);

        AndroidPhone.Settings.wxCode = "sign_in_code";
        Play.Click("WXLogin");
        Play.Wait(1);
        Assert.True(GlobalOperate.isLogin);
        Assert.False(Play.Active("UILoginPanel"));
        Assert.True(Play.Active("UIMainPanel"));
        Assert.Equal("ID:" + Play.Player.id, Play.Label("Info/Panel/Sprite/PlayerID"));
        Assert.Equal("sign_in_code", Play.Player.code);
    }

    [Fact]
    public void SignIn_OffersUpdateOnlyForNewerVersion()
    {
        Play.Start();                            // the phone has 1.0.0
        Play.Server.Settings.latestVersion = "0.9.9";
        Play.SignIn();
        Assert.True(GlobalOperate.isLogin);
        Assert.False(Play.Active("UpdateGamePanel"));

        Play.Start();
        Play.Server.Settings.latestVersion = "";   // no update package for the channel
        Play.SignIn();
        Assert.True(GlobalOperate.isLogin);

        Play.Start();
        Play.Server.Settings.latestVersion = "1.1.0";
        Play.SignIn();
        Assert.False(GlobalOperate.isLogin);
        Assert.True(Play.Active("UILoginPanel/UpdateGamePanel"));
        Play.Click("UpdateGamePanel/Panel/AgreeBtn");
        Assert.Equal(Play.Server.Url + "download/game_1.1.0.apk", AndroidPhone.UpdateUrl);
        Assert.False(Application.quitRequested);
        Play.Click("UpdateGamePanel/Panel/DontAgreeBtn");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ClickThrottle_AcceptsOneClickPerHalfSecond()
    {
        Play.Start();
        Play.Click("XieYiCheLue/AgreeBtn");
        Play.Click("XieYiCheck");                     // untick: each accepted sign-in tap toasts
        int before = ToastManager.Instance.Toasts.Count;
        GameObject login = Play.Find("WXLogin");
        GameHost.Click(login);
        EngineLoop.Run(0.4f);
        GameHost.Click(login);                        // 0.4 s after the accepted one: ignored
        Assert.Equal(before + 1, ToastManager.Instance.Toasts.Count);
        EngineLoop.Run(0.2f);
        GameHost.Click(login);                        // 0.6 s after the last accepted one
        Assert.Equal(before + 2, ToastManager.Instance.Toasts.Count);
    }

    [Fact]
    public void Reply60001_GoesToMonitorRequest()
    {
        using LogCapture logs = new LogCapture();
        Play.Login();
        VideoInfo.key = "";
        VideoInfo.show_etime_point = 0;
        Singeton<AdFunctionScript>.Instance.isLoading = 1;
        Play.Click("HbList/QiPao1/QiPao/HongBaoBtn");
        GlobalOperate.SetUserData("token", "unknown_token");
        Play.Click("TanCuanPanel/Panel3/TiXianBtn");  // getValue with a token the server does not know
        Play.Wait(0.5f);
        Assert.Equal("登录已失效", Play.Toast);
        Assert.Contains(logs.Lines, l => l.StartsWith("MonitorRequest " + GlobalOperate.serverName));
        Assert.Equal(1, Singeton<AdFunctionScript>.Instance.isLoading);   // not the plain-error branch
    }
}
