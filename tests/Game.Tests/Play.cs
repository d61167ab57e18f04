// Drives the game as a player does: the example's scene, clicks and frames.
using System;
using System.IO;
using ByteDance.Union;
using ET;
using LitJson;
using UnityEngine;
using Xunit;

public static class Play
{
    static int players;

    /// <summary>A fresh start of the app: default phone and server settings, a new player's sign-in code.</summary>
    public static void Start(bool isPut = false)
    {
        GameHost.Boot();
        GameHost.Server.Settings = JsonMapper.ToObject<GameServer.ServerSettings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "server.json")));
        AndroidPhone.Settings.isPut = isPut;
        AndroidPhone.Settings.wxCode = "test_code_" + (++players);
        Application.platform = RuntimePlatform.Android;
        Singeton<AdFunctionScript>.Instance.isLoading = 0;
        GlobalOperate.isLogin = false;
        GlobalOperate.ClearUserData();
        GameHost.BuildScene();
        EngineLoop.Run(0.5f);
    }

    /// <summary>Agrees to the terms and signs in, ending on the main screen.</summary>
    public static void Login(bool isPut = false)
    {
        Start(isPut);
        SignIn();
        Assert.True(GlobalOperate.isLogin);
    }

    /// <summary>Agrees to the terms and taps the WeChat sign-in.</summary>
    public static void SignIn()
    {
        if (Find("XieYiDilog/XieYiCheLue/AgreeBtn") != null) Click("XieYiDilog/XieYiCheLue/AgreeBtn");
        if (!Toggle("XieYiCheck")) Click("XieYiCheck");
        Click("WXLogin");
        Wait(1);
    }

    public static GameObject Find(string path) { return GameHost.Find(path); }

    public static void Click(string path)
    {
        GameObject go = Find(path);
        Assert.True(go != null, "no single active object at " + path);
        EngineLoop.Run(0.5f);   // past the buttons' click throttle
        GameHost.Click(go);
        EngineLoop.Run(0.2f);
    }

    public static void Wait(float seconds) { EngineLoop.Run(seconds); }
    public static bool Active(string path) { return Find(path) != null; }
    public static string Label(string path) { return Find(path).GetComponent<UILabel>().text; }
    public static bool Toggle(string path) { return Find(path).GetComponent<UIToggle>().value; }
    public static string Toast { get { return ToastManager.Instance.LastToast; } }
    public static GameServer Server { get { return GameHost.Server; } }
    public static GameServer.Player Player { get { return Server.FindPlayer(GlobalOperate.GetUserData("token")); } }
}
