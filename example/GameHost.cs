// The host's part of the game, which the Unity engine and the scene file play on the phone: it
// starts the stand-ins, builds the scene with the scripts on their objects, and finds, clicks and
// dumps objects by path for the text commands. The tests build their scene through it too.
using System;
using System.Collections.Generic;
using System.Text;
using ByteDance.Union;
using ET;
using UnityEngine;

/// <summary>
/// Owns the process's one server instance and builds, searches, clicks and prints the "UI Root"
/// hierarchy for Program and for the tests.
/// </summary>
public static class GameHost
{
    static readonly string[] atlasNames =
    {
        "yl_jianzhucailiao", "yl_zhiwu", "yl_shuiguo", "yl_shiwu", "yl_shucai", "yl_wenju", "yl_jiaotonggongju",
        "yl_xiezi", "yl_yinliao", "yl_jianzhu", "yl_gongju", "yl_maozi", "yl_dianzichanpin",
    };

    /// <summary>
    /// Set by the first Boot and reused by every later Boot; Program stops it when the command loop
    /// ends.
    /// </summary>
    public static GameServer Server { get; private set; }

    /// <summary>Starts the server stand-in once, installs the phone and ad SDK stand-ins and points the game at the server.</summary>
    public static void Boot()
    {
        // Only the first Boot starts a server, but the phone and ad SDK installs run again on
        // every call.
        if (Server == null) Server = GameServer.Start();
        AndroidPhone.Install();
        AdSdkStandIn.Install();
        // AndroidUnity builds each request URL as serverName plus the method name, so from here on
        // requests go to this server.
        GlobalOperate.serverName = Server.Url;
    }

    /// <summary>Unloads what ran before, builds the scene with its root inactive, then activates it.</summary>
    public static GameObject BuildScene()
    {
        EngineLoop.Reset();
        GameObject root = new GameObject("UI Root");
        root.SetActive(false);
        // These scripts go on the root because other scripts reach them through static fields such
        // as AndroidUnity.au and BannerAdMng.Instance.
        Add(root, typeof(UIRoot), typeof(AndroidUnity), typeof(BannerAdMng), typeof(TopOnADManager), typeof(TopOnSdk));
        Add(Child(root, "Global/AudioSourceMusic"), typeof(AudioSource));
        GameObject sound = Child(root, "Global/AudioSourceSound");
        Add(sound, typeof(AudioSource));
        // Four one-sample clips named "0" to "3" (see Clip).
        sound.AddComponent<SoundResScript>().audioClips = new[] { Clip("0"), Clip("1"), Clip("2"), Clip("3") };
        Add(Child(root, "Reporter"), typeof(Reporter), typeof(ReporterGUI));
        GameObject scene = Child(root, "Scene");
        Add(scene, typeof(SetSceneSize));
        GameObject ui = Child(scene, "UI");
        Add(ui, typeof(GlobalOperate));

        GameObject login = Child(ui, "UILoginPanel");
        Add(login, typeof(UILoginPanel));
        // Objects switched off here stay hidden after the root is activated, because their own
        // active flag is false, and their scripts wake only when something shows them.
        Off(login, "XieYiPanel");
        Off(login, "YinSiPanel");
        Add(Off(login, "UpdateGamePanel"), typeof(UpdateGamePanel));
        Add(Child(ui, "ThreeLevelPanel"), typeof(ThreeLevelPanel));
        Off(ui, "ThreeLevelPanel/Panel");
        Add(Child(ui, "EffectManager"), typeof(EffectManager));
        Off(ui, "EffectManager/Effect");

        // The main panel starts hidden; GlobalOperate.WXLoginCallBack shows it after a successful
        // sign-in.
        GameObject main = Off(ui, "UIMainPanel");
        Add(main, typeof(UIMainPanel), typeof(SetAnchor));
        Add(Child(main, "Info"), typeof(MainInfoPanel));
        Add(Child(main, "HbList"), typeof(QiPaoPanel));
        GameObject game = Child(main, "GamePanel");
        MainGameUI mainGame = game.AddComponent<MainGameUI>();
        // ConvertAll keeps the order, so atlases[i] is the atlas built for atlasNames[i].
        mainGame.atlases = Array.ConvertAll(atlasNames, Atlas);
        Off(game, "BG");
        // Slots are named Item0 to Item9, but their animations Anim1 to Anim10, hence the +1.
        for (int i = 0; i < 10; i++)
        {
            Off(game, "Panel/Item" + i);
            Off(game, "Panel/Anim" + (i + 1));
        }
        Add(Child(main, "TanCuanPanel"), typeof(TanCuanPanel));
        for (int i = 1; i <= 6; i++) Off(main, "TanCuanPanel/Panel" + i);
        Off(main, "TanCuanPanel/AdWaitPanel");
        GameObject tiXian = Off(main, "TiXianPanel");
        for (int g = 1; g <= 2; g++)
        {
            // Two groups of twelve toggles (i runs 1 to 12); toggles sharing a nonzero NGUI group
            // number act as one choice, so each Group g gets g as its number.
            for (int i = 1; i < 13; i++) Child(tiXian, "Panel/Group" + g + "/Scroll View/Grid/_item" + i + "/Toggle").AddComponent<UIToggle>().group = g;
        }
        tiXian.AddComponent<TiXianPanel>();
        Add(Off(main, "TiXianPanel/Panel/TiXianRecordPanel"), typeof(TiXianRecordPanel));
        Off(main, "TiXianPanel/Panel/TiXianRecordPanel/Scroll View/Grid/_item");
        Add(Off(main, "TiXianPanel/Panel/TiXianApplyPanel"), typeof(TiXianShengQingPanel));
        Add(Off(main, "XianShiPanel"), typeof(XianShiPanel));
        Add(Off(main, "MeiRiPanel"), typeof(MeiRiPanel));
        Off(main, "MeiRiPanel/MeiRiTask/Panel3");
        Add(Off(main, "QianDaoPanel"), typeof(QianDaoPanel));
        Add(Off(main, "XingYunPanel"), typeof(XingYunPanel));
        Child(main, "XingYunPanel/Panel/SpriteCenter").AddComponent<RotateCtrl>().axis = RotateCtrl.RotateMode.Z;
        Add(Off(main, "InfoPanel"), typeof(InfoPanelScript));
        Off(main, "InfoPanel/Panel/XieYiPanel");
        Off(main, "InfoPanel/Panel/YinSiPanel");
        Add(Child(main, "EnterQQPanel"), typeof(EnterQQPanel));
        Off(main, "EnterQQPanel/Panel");
        Off(main, "AdPanel");

        // Activation wakes every object still active in the hierarchy; those switched off with Off
        // wait until they are shown.
        root.SetActive(true);
        return root;
    }

    /// <summary>
    /// Transform.Find takes a slash-separated path relative to parent; when no object is at that
    /// path it returns null, and .gameObject then throws.
    /// </summary>
    static GameObject Child(GameObject parent, string path) { return parent.transform.Find(path).gameObject; }

    /// <summary>
    /// Returns the object so a call can be passed straight to Add.
    /// </summary>
    static GameObject Off(GameObject parent, string path)
    {
        GameObject go = Child(parent, path);
        go.SetActive(false);
        return go;
    }

    static void Add(GameObject go, params Type[] components)
    {
        foreach (Type t in components) go.AddComponent(t);
    }

    /// <summary>
    /// One sample, one channel, 44100 Hz, not streamed.
    /// </summary>
    static AudioClip Clip(string name) { return AudioClip.Create(name, 1, 1, 44100, false); }

    static UIAtlas Atlas(string name)
    {
        // GameObject.Find sees only active objects; the first call creates the holder and later
        // calls reuse it.
        GameObject holder = GameObject.Find("Atlases") ?? new GameObject("Atlases");
        UIAtlas atlas = Child(holder, name).AddComponent<UIAtlas>();
        // Ten sprites per atlas, named after the atlas plus an index, e.g. "yl_zhiwu_0" to
        // "yl_zhiwu_9".
        for (int i = 0; i < 10; i++) atlas.spriteList.Add(new UISpriteData { name = name + "_" + i });
        return atlas;
    }

    /// <summary>The one active object whose path is PATH or ends with it; null when none or several.</summary>
    public static GameObject Find(string path)
    {
        List<GameObject> found = FindAll(path);
        // Zero matches and two or more matches both give null; Program.Target tells these apart
        // for its error message.
        return found.Count == 1 ? found[0] : null;
    }

    public static List<GameObject> FindAll(string path)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject go in AllObjects())
        {
            // The search path gets a leading "/" unless it has one, so it matches whole name
            // segments: "GamePanel" matches ".../UIMainPanel/GamePanel" but not
            // ".../MainGamePanel". Inactive objects and everything under them never match.
            if (go.activeInHierarchy && PathOf(go).EndsWith(path.StartsWith("/") ? path : "/" + path)) found.Add(go);
        }
        return found;
    }

    public static string PathOf(GameObject go)
    {
        // Builds the path from the top down, e.g. "/UI Root/Scene/UI" for the object UI.
        return go.transform.parent == null ? "/" + go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
    }

    static IEnumerable<GameObject> AllObjects()
    {
        // A leading "/" limits Find to top-level objects; a missing or inactive root yields
        // nothing.
        GameObject root = GameObject.Find("/UI Root");
        if (root == null) yield break;
        List<Transform> todo = new List<Transform> { root.transform };
        // The list grows while it is read, so this walks breadth first, and FindAll returns its
        // matches in that order.
        for (int i = 0; i < todo.Count; i++)
        {
            yield return todo[i].gameObject;
            foreach (Transform c in todo[i]) todo.Add(c);
        }
    }

    /// <summary>A click as the touch screen gives it: a uGUI Button's onClick, else NGUI's "OnClick" message.</summary>
    public static void Click(GameObject go)
    {
        // SendMessage calls OnClick on every script of go; with no receiver Unity logs an error by
        // default.
        if (go.TryGetComponent(out UnityEngine.UI.Button button)) button.onClick.Invoke();
        else go.SendMessage("OnClick");
    }

    /// <summary>The active objects under go, one a line, with what they show.</summary>
    public static string Dump(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        Dump(go, 0, sb);
        return sb.ToString();
    }

    static void Dump(GameObject go, int depth, StringBuilder sb)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!go.activeInHierarchy) return;
        // Two spaces of indent per level below the starting object.
        sb.Append(' ', depth * 2).Append(go.name);
        if (go.TryGetComponent(out UILabel label)) sb.Append("  label=\"").Append(label.text).Append('"');
        if (go.TryGetComponent(out UIToggle toggle)) sb.Append("  toggle=").Append(toggle.value ? "on" : "off");
        if (go.TryGetComponent(out UISprite sprite) && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append("  sprite=").Append(sprite.spriteName);
        // An object with both a named sprite and a button sprite gets two sprite= entries.
        if (go.TryGetComponent(out UIButton button) && !string.IsNullOrEmpty(button.normalSprite)) sb.Append("  sprite=").Append(button.normalSprite);
        // The "0.##" format drops trailing zeros: 0.5 prints "0.5", 0.333 prints "0.33", 1 prints
        // "1".
        if (go.TryGetComponent(out UIProgressBar bar)) sb.Append("  value=").Append(bar.value.ToString("0.##"));
        sb.AppendLine();
        foreach (Transform c in go.transform) Dump(c.gameObject, depth + 1, sb);
    }
}
