// Stand-in for the phone's Java side: the Java class com.unity3d.player.AndroidUnity, whose static
// methods the scripts reach through AndroidJavaClass. Install() binds it to that Java name and reads
// the device settings (phone.json); the answers come from those settings.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public static class AndroidPhone
{
    public class PhoneSettings
    {
        public bool isPut;                 // review build: the money features are hidden
        public string channel = "";
        public string version = "";
        public string signMd5 = "";
        public float statusBarHeight;
        public bool permissionsGranted;    // the player allows the permissions when asked
        public string wxCode = "";         // the code the WeChat sign-in hands back ("" = cancelled)
        public List<string> partnerApps = new List<string>();  // channel ids of partner apps installed
    }

    public static PhoneSettings Settings = new PhoneSettings();

    // Per-run state, cleared on EngineLoop.OnReset.
    public static bool PermissionsHeld;
    public static string UpdateUrl;
    public static string QQGroup;

    public static void Install(string settingsPath = null)
    {
        settingsPath = settingsPath ?? Path.Combine(AppContext.BaseDirectory, "Android", "phone.json");
        Settings = JsonMapper.ToObject<PhoneSettings>(File.ReadAllText(settingsPath));
        AndroidJavaClass.Register("com.unity3d.player.AndroidUnity", typeof(AndroidPhone));
        EngineLoop.OnReset -= ResetState;
        EngineLoop.OnReset += ResetState;
        ResetState();
    }

    static void ResetState()
    {
        PermissionsHeld = false;
        UpdateUrl = null;
        QQGroup = null;
    }

    public static bool GetIsPut() { return Settings.isPut; }
    public static string GetChanl() { return Settings.channel; }
    public static string GetVersion() { return Settings.version; }
    public static string GetSignMd5Str() { return Settings.signMd5; }
    public static float getStatusBarHeight() { return Settings.statusBarHeight; }
    public static bool GetIsPermissions() { return PermissionsHeld; }

    // Asks the player for the permissions (the answer is Settings.permissionsGranted).
    public static void CheckPermissions()
    {
        PermissionsHeld = Settings.permissionsGranted;
    }

    // With loginAfter the answer goes to the login panel: "1" granted, "0" refused.
    public static void CheckPermissions(bool loginAfter)
    {
        CheckPermissions();
        if (loginAfter)
            EngineLoop.UnitySendMessage("UILoginPanel", "AndroidCallBackByWXLogin", PermissionsHeld ? "1" : "0");
    }

    public static void UnityCallAndroid(string method, string arg)
    {
        if (method == "VXLogin")
            VXLogin(arg);
    }

    // The WeChat sign-in: hands the sign-in code back to the game.
    static void VXLogin(string arg)
    {
        EngineLoop.UnitySendMessage("UI Root", "WXLoginCallBack", Settings.wxCode);
    }

    public static void UpdateUnityGame(string url)
    {
        UpdateUrl = url;
    }

    // "0" when the partner app of that channel is installed and opened, else "1".
    public static string ZhuanQianCallAndroid(string channel_id)
    {
        return Settings.partnerApps.Contains(channel_id) ? "0" : "1";
    }

    public static void JoinQQGroup(string group)
    {
        QQGroup = group;
    }
}
