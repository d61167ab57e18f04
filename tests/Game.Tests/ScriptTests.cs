// The small scene scripts, each on an object run frame by frame, and JsonOperation's rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ET;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks single scene components, each placed on a new GameObject and advanced with
/// EngineLoop.Tick or Run after EngineLoop.Reset. It also checks MultiKeyDictionary and
/// JsonOperation, which need no frames. Make creates a named object carrying one component, and
/// Near compares vectors within a summed tolerance. The Rotate test reads a private field by
/// reflection. The LitJSON test changes the working directory to a temporary folder, then restores
/// it and deletes the folder in finally, and removes its log handler there too.
/// </summary>
public class ScriptTests
{
    static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// The absolute per-axis differences are summed; for example, (330,0,0) against
    /// (329.995,0,0.004) gives 0.009 and passes.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Vector3 d = expected - actual;
        Assert.True(Mathf.Abs(d.x) + Mathf.Abs(d.y) + Mathf.Abs(d.z) < 0.01f, expected + " != " + actual);
    }

    [Fact]
    public void RotateTurnsXAndYAt100AndZAt50AndWraps()
    {
        // Reset clears frames and objects left by earlier tests so only this test's components
        // tick.
        EngineLoop.Reset();
        // y keeps its default axis, which the assertions show is Y.
        Rotate x = Make<Rotate>("X"), y = Make<Rotate>("Y"), z = Make<Rotate>("Z");
        x.axis = Rotate.RotateMode.X;
        z.axis = Rotate.RotateMode.Z;
        // After 0.3 s, X and Y at 100 degrees per second reach -30, reported as 330 because
        // eulerAngles runs from 0 to 360; Z at 50 degrees per second reaches -15, reported as 345.
        EngineLoop.Tick(0.3f);
        Near(new Vector3(330, 0, 0), x.transform.eulerAngles);
        Near(new Vector3(0, 330, 0), y.transform.eulerAngles);
        Near(new Vector3(0, 0, 345), z.transform.eulerAngles);
        EngineLoop.Run(4);   // Y has turned 430 degrees: the kept angle wraps past -360
        // After 4.3 s, Y has turned -430 degrees; the kept angle lies in [-364, 0], so it has
        // wrapped, and -430 plus 720 gives the 290 shown.
        Vector3 kept = (Vector3)typeof(Rotate).GetField("angle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(y);
        Assert.InRange(kept.y, -364f, 0f);
        Near(new Vector3(0, 290, 0), y.transform.eulerAngles);
    }

    [Fact]
    public void RotateCtrlSpinsZAt1000TimesSpeedAfterAwakeResetsIt()
    {
        EngineLoop.Reset();
        GameObject go = new GameObject("SpriteCenter");
        // The object is inactive when the component is added, so Awake runs only on
        // SetActive(true), after speed has been set to 1; this proves Awake resets it.
        go.SetActive(false);
        RotateCtrl rc = go.AddComponent<RotateCtrl>();
        rc.axis = RotateCtrl.RotateMode.Z;
        rc.speed = 1;
        go.SetActive(true);   // Awake: speed 0, the wheel stands still
        EngineLoop.Tick(0.1f);
        Assert.Equal(0f, go.transform.eulerAngles.z);
        rc.speed = 0.5f;
        EngineLoop.Tick(0.1f);
        // A speed of 0.5 times 1000 is 500 degrees per second, so 0.1 s gives -50, shown as 310.
        Near(new Vector3(0, 0, 310), go.transform.eulerAngles);
    }

    [Fact]
    public void RotationUniformPicksANewOrientationEveryThirdFrame()
    {
        EngineLoop.Reset();
        Transform t = Make<RotationUniform>("Sprite").transform;
        List<Vector3> seen = new List<Vector3>();
        for (int i = 0; i < 6; i++)
        {
            EngineLoop.Tick();
            seen.Add(t.localRotation.eulerAngles);
        }
        // Index 1 is still zero, the orientation changes at index 2, holds through 4 and changes
        // again at 5, three frames after 2.
        Assert.Equal(Vector3.zero, seen[1]);
        Assert.NotEqual(seen[1], seen[2]);
        Assert.Equal(seen[2], seen[4]);
        Assert.NotEqual(seen[4], seen[5]);
    }

    [Fact]
    public void SetMaskCopiesAOver255IntoTheSpriteAlphaEveryFrame()
    {
        EngineLoop.Reset();
        SetMask mask = Make<SetMask>("Mask");
        mask.u.color = new Color(0.2f, 0.4f, 0.6f, 1);
        mask.a = 51;
        EngineLoop.Tick();
        // An a of 51 gives 51/255 = 0.2 for alpha, and red, green and blue are left alone.
        Assert.Equal(new[] { 0.2f, 0.4f, 0.6f, 0.2f }, new[] { mask.u.color.r, mask.u.color.g, mask.u.color.b, mask.u.color.a });
        mask.a = 0;
        EngineLoop.Tick();
        Assert.Equal(0f, mask.u.color.a);
    }

    [Fact]
    public void SetHongBaoMoneyShowsTheAmountOnPanels1And3AndSwapsPanel4sButton()
    {
        EngineLoop.Reset();
        // The two objects differ only in name, and the assertions expect different behaviour from
        // each.
        SetHongBaoMoney p1 = Make<SetHongBaoMoney>("Panel1"), p4 = Make<SetHongBaoMoney>("Panel4");
        Transform t1 = p1.transform, t4 = p4.transform;
        Func<Transform, string, bool> on = (t, path) => t.Find(path).gameObject.activeSelf;
        Assert.Equal("", t1.Find("Label").GetComponent<UILabel>().text);
        Assert.True(on(t4, "TiXianBtn") && !on(t4, "SpriteHB") && !on(t4, "Label"));
        p1.SetHongShow("0.30");
        p4.SetHongShow("1.25");
        Assert.Equal("0.30", t1.Find("Label").GetComponent<UILabel>().text);
        Assert.Equal("1.25", t4.Find("Label").GetComponent<UILabel>().text);
        Assert.True(!on(t4, "TiXianBtn") && on(t4, "SpriteHB") && on(t4, "Label"));
        // With no amount, Panel1 keeps its last label, and Panel4 goes back to showing only its
        // button.
        p1.SetHongShow();
        p4.SetHongShow();
        Assert.Equal("0.30", t1.Find("Label").GetComponent<UILabel>().text);
        Assert.True(on(t4, "TiXianBtn") && !on(t4, "SpriteHB") && !on(t4, "Label"));
    }

    [Fact]
    public void EquipItemsEquipsKnownIdsWarnsOfUnknownAndRemovesItself()
    {
        EngineLoop.Reset();
        InvDatabase db = Make<InvDatabase>("Database");
        // Item 1 allows levels 3 to 5, so the equipped level must fall in that range. Id 7 is not
        // in the database.
        db.items.Add(new InvBaseItem { id = 1, slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 });
        db.items.Add(new InvBaseItem { id = 2, slot = InvBaseItem.Slot.Body });
        GameObject hero = new GameObject("Hero");
        hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 2, 7 };
        List<string> warnings = new List<string>();
        // The handler collects only warnings and is removed in finally, so later tests never add
        // to this list.
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Warning) warnings.Add(text); };
        Application.logMessageReceived += log;
        try { EngineLoop.Tick(); }
        finally { Application.logMessageReceived -= log; }
        InvEquipment eq = hero.GetComponent<InvEquipment>();
        Assert.Equal(1, eq.GetItem(InvBaseItem.Slot.Weapon).baseItemID);
        Assert.InRange(eq.GetItem(InvBaseItem.Slot.Weapon).itemLevel, 3, 5);
        Assert.Equal(2, eq.GetItem(InvBaseItem.Slot.Body).baseItemID);
        Assert.Equal(new[] { "Can't resolve the item ID of 7" }, warnings);
        // After one tick, EquipItems has removed itself from the hero.
        Assert.False(hero.TryGetComponent(out EquipItems _));
    }

    [Fact]
    public void TestLitJsonSavesAtStartReadsOnRChangesOnCAndSavesOnS()
    {
        EngineLoop.Reset();
        string cwd = Directory.GetCurrentDirectory();
        // The component uses the relative path Assets/Data/LitJsonDate.json, so a unique temporary
        // folder with that layout becomes the working directory.
        string dir = Path.Combine(Path.GetTempPath(), "litjson_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Assets", "Data"));
        string file = Path.Combine(dir, "Assets", "Data", "LitJsonDate.json");
        List<string> logs = new List<string>();
        Application.LogCallback log = (text, stack, type) => logs.Add(text);
        Application.logMessageReceived += log;
        try
        {
            Directory.SetCurrentDirectory(dir);
            test_LitJSON t = Make<test_LitJSON>("Data");
            EngineLoop.Tick();
            // The first tick saves the default data, with Exp 0.
            Assert.Contains("\"first\":{\"Exp\":0,", File.ReadAllText(file));
            t.theFirstPersion_Dates.Exp = 7;
            t.theThirdPersion_Dates.ScriptSign = "x";
            Input.PressKey(KeyCode.C);
            EngineLoop.Tick();
            Assert.Contains(logs, l => l.Contains("\"first\":{\"Exp\":7,") && l.Contains("\"ScriptSign\":\"x\""));
            // After C, the changed data appears in the log but the file still holds the old data;
            // only S writes it.
            Assert.DoesNotContain("\"Exp\":7", File.ReadAllText(file));
            Input.PressKey(KeyCode.S);
            EngineLoop.Tick();
            Assert.Contains("\"first\":{\"Exp\":7,", File.ReadAllText(file));
            // Both objects are replaced with defaults so that R must restore 7 and "x" from the
            // file.
            t.theFirstPersion_Dates = new test_LitJSON.myDate();
            t.theThirdPersion_Dates = new test_LitJSON.myDate();
            Input.PressKey(KeyCode.R);
            EngineLoop.Tick();
            Assert.Equal(7, t.theFirstPersion_Dates.Exp);
            Assert.Equal("x", t.theThirdPersion_Dates.ScriptSign);
        }
        finally
        {
            Application.logMessageReceived -= log;
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void MultiKeyDictionaryIndexerAddsAnInnerDictionaryButContainsKeyDoesNot()
    {
        MultiKeyDictionary<string, int, string> d = new MultiKeyDictionary<string, int, string>();
        // ContainsKey on an empty dictionary adds nothing.
        Assert.False(d.ContainsKey("a", 1));
        Assert.Empty(d);
        // Reading d["b"] creates an empty inner dictionary, which ContainsKey("b") then finds.
        Assert.Empty(d["b"]);
        Assert.True(d.ContainsKey("b"));
        d["a"][1] = "one";
        Assert.True(d.ContainsKey("a", 1));
        Assert.False(d.ContainsKey("a", 2));
        Assert.False(d.ContainsKey("c", 1));
        // The count is 2, for the "b" and "a" entries.
        Assert.Equal(2, d.Count);
    }

    [Fact]
    public void ReporterGUIPassesEachOnGUIToTheReporter()
    {
        // Start builds the full scene, including the Reporter under UI Root.
        Play.Start();
        Reporter reporter = Play.Find("UI Root/Reporter").GetComponent<Reporter>();
        int before = reporter.drawCount;
        EngineLoop.Tick();
        EngineLoop.Tick();
        // Each tick draws once, so two ticks add 2.
        Assert.Equal(before + 2, reporter.drawCount);
    }

    [Fact]
    public void JsonOperationReadsTextValuesWithMinus1ForAbsentKeys()
    {
        string json = "{\"errcode\":0,\"errmsg\":\"\",\"name\":\"Li\",\"avatar\":null,\"data\":{\"pop_qq\":true,\"qq_group\":\"123\"},\"sign\":{\"sign_status\":1}}";
        // Values come back as text: the number 0 as "0", null as "", a missing key as "-1" and an
        // object as its JSON.
        Assert.Equal("0", JsonOperation.GetJsonData(json, "errcode"));
        Assert.Equal("Li", JsonOperation.GetJsonData(json, "name"));
        Assert.Equal("", JsonOperation.GetJsonData(json, "avatar"));
        Assert.Equal("-1", JsonOperation.GetJsonData(json, "token"));
        Assert.Equal("{\"sign_status\":1}", JsonOperation.GetJsonData(json, "sign"));
        // GetJsonDataByKey returns null for a missing key, where GetJsonData returns "-1".
        Assert.Null(JsonOperation.GetJsonDataByKey(json, "token"));
        // Looks inside "data", and gives "-1" when either the key or "data" itself is missing.
        Assert.Equal("123", JsonOperation.GetJsonDataForDataKey(json, "qq_group"));
        Assert.Equal("-1", JsonOperation.GetJsonDataForDataKey(json, "missing"));
        Assert.Equal("-1", JsonOperation.GetJsonDataForDataKey("{\"errcode\":0}", "qq_group"));
        // This is a two-level lookup, and it gives "-1" when either level is missing.
        Assert.Equal("1", JsonOperation.GetJsonDataForKeyByKey(json, "sign", "sign_status"));
        Assert.Equal("-1", JsonOperation.GetJsonDataForKeyByKey(json, "sign", "sign_id"));
        Assert.Equal("-1", JsonOperation.GetJsonDataForKeyByKey(json, "user", "id"));
    }

    [Fact]
    public void JsonOperationArrayListsTheFieldsEachItemHas()
    {
        string json = "{\"data\":[{\"id\":1,\"price\":0.3,\"limit\":-1},{\"id\":2,\"tag\":null}],\"user\":{\"id\":5}}";
        // Only the requested fields that an item has are kept, so "limit" is dropped and the
        // absent "price" of item 2 is left out.
        List<Dictionary<string, string>> list = JsonOperation.GetJsonDataForArray(json, "data", "id", "price", "tag");
        Assert.Equal(2, list.Count);
        Assert.Equal(new Dictionary<string, string> { { "id", "1" }, { "price", "0.3" } }, list[0]);
        Assert.Equal(new Dictionary<string, string> { { "id", "2" }, { "tag", "" } }, list[1]);
        // "user" is an object, not an array, and "mission" is absent, so both give empty lists.
        Assert.Empty(JsonOperation.GetJsonDataForArray(json, "user", "id"));
        Assert.Empty(JsonOperation.GetJsonDataForArray(json, "mission", "id"));
    }
}
