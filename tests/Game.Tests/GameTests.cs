// The find-the-items game on the main screen (MainGameUI, GameDataValue), its see-through prop,
// the orders (DingDangPanel), its sound effects and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using ET;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// The game is reached through its static instance, which is set when the scene starts.
    /// </summary>
    static MainGameUI Game { get { return MainGameUI.instance; } }
    /// <summary>
    /// One order string is kept per player id.
    /// </summary>
    static string OrderKey { get { return GlobalOperate.GetUserData("id") + "_DingDang"; } }
    static AudioSource Sound { get { return Play.Find("Global/AudioSourceSound").GetComponent<AudioSource>(); } }
    /// <summary>
    /// Name of the last clip recorded on the sound source, or null when none has played. Tests
    /// compare it with the clip names "2" and "3".
    /// </summary>
    static string LastClip { get { return Sound.playedClips.Count == 0 ? null : Sound.playedClips.Last().name; } }
    /// <summary>
    /// Reads a label such as "57s" as 57. A label without a number would throw here.
    /// </summary>
    static int Seconds { get { return int.Parse(Play.Label("GamePanel/Sprite/Label").TrimEnd('s')); } }

    /// <summary>Starts a level with a repeatable layout and waits until all ten items have flown in.</summary>
    static void StartLevel(int seed)
    {
        // canClick is static and so outlives a test, which is why it is set to true before every
        // start.
        GameDataValue.canClick = true;
        // Seeding Unity's random generator before the start click gives the same layout on every
        // run for a given seed, so the item indices the tests pick stay the same.
        UnityEngine.Random.InitState(seed);
        Play.Click("GamePanel/StartBtn");
        Play.Wait(15);
    }

    static void ClickItem(int i) { Play.Click("GamePanel/Panel/Item" + i + "/Sprite"); }

    /// <summary>Wanted: items that find every wanted entry once each; else items of no wanted kind.</summary>
    static List<int> Items(bool wanted)
    {
        // The atlas indexes still wanted, with repeats. Remove takes one match per item, so for
        // need [3, 3, 7] and items of kinds 3, 3, 3, 7, the first two 3s and the 7 are picked.
        List<int> need = Game.findList.Where(f => !f.isFind).Select(f => f.atlasIndex).ToList();
        List<int> items = new List<int>();
        for (int i = 0; i < 10; i++)
        {
            // Game.A holds the ten items in the same order as the "Item" + i paths that ClickItem
            // uses.
            int atlas = Game.A[i].GetComponent<GameDataValue>().atlasIndex;
            // An unwanted item must match no entry of findList at all, whether that entry is found
            // or not.
            if (wanted ? need.Remove(atlas) : Game.findList.All(f => f.atlasIndex != atlas)) items.Add(i);
        }
        return items;
    }

    [Fact]
    public void HelpStartAndWin_LevelMovesOn()
    {
        Play.Login();
        // On the first login the help panel opens by itself.
        Assert.True(Play.Active("GamePanel/PlayerHelpPanel"));
        Play.Click("PlayerHelpPanel/Panel/ConfirmBtn");
        Assert.False(Play.Active("GamePanel/PlayerHelpPanel"));
        Play.Click("GamePanel/PlayHelpBtn");
        Assert.True(Play.Active("GamePanel/PlayerHelpPanel"));
        Play.Click("PlayerHelpPanel/Panel/CloseBtn");
        Assert.False(Play.Active("GamePanel/PlayerHelpPanel"));
        Assert.Equal("第1关", Play.Label("GamePanel/Label"));

        StartLevel(1);
        Assert.False(Play.Active("GamePanel/StartBtn"));
        Assert.Equal(2, Game.gameIsStart);
        Assert.StartsWith("找到", Play.Label("GamePanel/ContentLabel"));
        List<int> wanted = Items(true);
        // With seed 1 on level 1, the level asks for four items.
        Assert.Equal(4, wanted.Count);

        // The first found item is the first order's kind: the order counts it.
        GameDataValue first = Game.A[wanted[0]].GetComponent<GameDataValue>();
        // An order string holds five orders of four fields each: kind, sprite, total and done. The
        // first order is rewritten to the first found item's kind and sprite with 0 of 10 done,
        // keeping fields 4 onward.
        string[] orders = PlayerPrefs.GetString(OrderKey).Split('-');
        PlayerPrefs.SetString(OrderKey, first.atlasIndex + "-" + first.spriteIndex + "-10-0-" + string.Join("-", orders.Skip(4)));
        foreach (int i in wanted)
        {
            Assert.False(Play.Active("LevelResultPanel"));
            ClickItem(i);
            // A found item is hidden at once.
            Assert.False(Play.Active("GamePanel/Panel/Item" + i));
        }
        Assert.Equal("1/10", Play.Label("DingDangPanel/Sprite/Item0/Label"));
        Assert.Equal(0, Game.errorCount);
        // The result panel appears only after a short delay.
        Play.Wait(0.5f);
        Assert.True(Play.Active("LevelResultPanel/Panel/Sprite1"));
        Assert.False(Play.Active("LevelResultPanel/Panel/Sprite2"));
        Assert.False(Play.Active("LevelResultPanel/Panel/CurrentLevelBtn"));
        Assert.Equal("2", LastClip);   // BIG_CLAP
        // A win stores the next level number.
        Assert.Equal(2, PlayerPrefs.GetInt("Game_Level"));

        Play.Click("LevelResultPanel/Panel/NextLevelBtn");
        // Moving on stops the win sound.
        Assert.False(Sound.isPlaying);
        Assert.False(Play.Active("LevelResultPanel"));
        Assert.Equal("第2关", Play.Label("GamePanel/Label"));
        Assert.Equal(2, Game.gameIsStart);
    }

    [Fact]
    public void LossByErrorsThenByTimeOut_LevelStays()
    {
        Play.Login();
        StartLevel(2);
        List<int> wrong = Items(false);
        // At least three wrong items are needed, because the third error ends the level.
        Assert.True(wrong.Count >= 3);
        ClickItem(wrong[0]);
        ClickItem(wrong[1]);
        Assert.Equal(2, Game.errorCount);
        // A wrong item stays visible and can be clicked again.
        Assert.True(Play.Active("GamePanel/Panel/Item" + wrong[0]));
        Play.Wait(0.5f);
        Assert.False(Play.Active("LevelResultPanel"));
        ClickItem(wrong[2]);
        Play.Wait(0.5f);
        Assert.True(Play.Active("LevelResultPanel/Panel/Sprite2"));
        Assert.False(Play.Active("LevelResultPanel/Panel/Sprite1"));
        Assert.False(Play.Active("LevelResultPanel/Panel/NextLevelBtn"));
        Assert.True(Play.Active("GamePanel/StartBtn"));
        Assert.Equal("3", LastClip);   // CRY
        Assert.Equal(1, PlayerPrefs.GetInt("Game_Level"));
        int errors = Game.errorCount;
        ClickItem(wrong[0]);                     // the game is over: clicks are ignored
        Assert.Equal(errors, Game.errorCount);

        // Replay the level and let the clock run out.
        Sound.playedClips.Clear();
        Play.Click("LevelResultPanel/Panel/CurrentLevelBtn");
        Assert.Equal(0, Game.errorCount);
        Assert.Equal("第1关", Play.Label("GamePanel/Label"));
        // The clock waits for the items to fly in (up to 15 s) and then runs 60 s. So 74 s after
        // the replay the round is still running, and by 80 s the time is up.
        Play.Wait(74);
        Assert.Equal(2, Game.gameIsStart);
        Play.Wait(6);
        Assert.Equal("时间到，游戏失败！", Play.Toast);
        Assert.Equal("0s", Play.Label("GamePanel/Sprite/Label"));
        Assert.True(Play.Active("LevelResultPanel/Panel/Sprite2"));
        Assert.Equal("3", LastClip);
        Assert.Equal(1, PlayerPrefs.GetInt("Game_Level"));

        // Lost while the items still fly in, then replayed: the clock waits for the new round's items.
        Play.Click("LevelResultPanel/Panel/CurrentLevelBtn");
        Play.Wait(7);
        // Only indices below five are used, which the test takes as already in place 7 s into the
        // fly-in.
        int early = Items(false).First(i => i < 5);
        // Clicking the same wrong item three times counts three errors and loses the round during
        // the fly-in.
        for (int n = 0; n < 3; n++) ClickItem(early);
        Play.Wait(0.5f);
        Play.Click("LevelResultPanel/Panel/CurrentLevelBtn");
        Play.Wait(12);
        Assert.Equal(60, Seconds);
    }

    [Fact]
    public void TimerPausesAndResumes()
    {
        Play.Login();
        // With no round running, a pause leaves the resume cover hidden.
        EngineLoop.ApplicationPause(true);   // no game yet: nothing to pause
        Assert.False(Play.Active("GamePanel/BG"));
        EngineLoop.ApplicationPause(false);

        StartLevel(3);
        Assert.Equal(60, Seconds);           // the clock waits for the items to fly in
        Play.Wait(5);
        int left = Seconds;
        // Five seconds into the clock leaves about 55; the range allows for when the first second
        // started.
        Assert.InRange(left, 54, 57);

        EngineLoop.ApplicationPause(true);
        Assert.True(Play.Active("GamePanel/BG"));
        Play.Wait(1.5f);                     // the second under way still ends
        left = Seconds;
        Play.Wait(5);
        // While paused, the clock does not move for 5 s.
        Assert.Equal(left, Seconds);
        Play.Click("GamePanel/BG");          // the resume button
        Assert.False(Play.Active("GamePanel/BG"));
        Play.Wait(3);
        // Three seconds after resuming, the clock has dropped by 2 to 4.
        Assert.InRange(Seconds, left - 4, left - 2);

        Play.Click("OperaUI/Panel/OpBtn1");  // a panel over the game pauses it (SetCorPause)
        Assert.True(Play.Active("GamePanel/BG"));
        Play.Wait(1.5f);
        left = Seconds;
        Play.Wait(5);
        Assert.Equal(left, Seconds);
        // A resume from the app also clears a pause caused by a panel.
        EngineLoop.ApplicationPause(false);
        Assert.False(Play.Active("GamePanel/BG"));
        Play.Wait(3);
        Assert.InRange(Seconds, left - 4, left - 2);
    }

    [Fact]
    public void SeeThroughProp_WrongItemCostsNoErrorAndPropIsSpent()
    {
        Play.Login();
        const string btn = "OperaUI/Panel/OpCenterBtn", count = "OperaUI/Panel/OpCenterBtn/Sprite/Label";
        UIButton button = Play.Find(btn).GetComponent<UIButton>();
        Assert.Equal("5", Play.Label(count));   // the daily five
        StartLevel(4);
        List<int> wrong = Items(false);
        Assert.True(wrong.Count >= 2);

        Play.Click(btn);
        Assert.True(UIMainPanel.instance.isSelect);
        // Selecting the prop changes the button's sprite and takes one use off the count at once.
        Assert.Equal("yixuan", button.normalSprite);
        Assert.Equal("4", Play.Label(count));
        ClickItem(wrong[0]);
        // A wrong item picked with the prop costs no error and clears the selection. The use stays
        // spent, so the count remains 4.
        Assert.Equal(0, Game.errorCount);
        Assert.False(UIMainPanel.instance.isSelect);
        Assert.Equal("fpds_zjm_tsdj", button.normalSprite);
        Assert.Equal("4", Play.Label(count));

        // Selecting takes one use (3). Clicking again deselects and gives it back (4).
        Play.Click(btn);                          // select and put back: the prop returns
        Assert.Equal("3", Play.Label(count));
        Play.Click(btn);
        Assert.False(UIMainPanel.instance.isSelect);
        Assert.Equal("4", Play.Label(count));
        ClickItem(wrong[1]);
        // Without the prop, the same kind of wrong click counts as an error.
        Assert.Equal(1, Game.errorCount);

        // With the stored prop count set to zero, the next click is refused with a toast and
        // nothing is selected.
        PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_TouShiData", 0);
        Play.Click(btn);
        Assert.Equal("道具不足！", Play.Toast);
        Assert.False(UIMainPanel.instance.isSelect);
    }

    [Fact]
    public void OrderReward_ReviewBuild()
    {
        Play.Login(isPut: true);
        const string lingQu = "DingDangPanel/Sprite/LingQuBtn";
        // The reward is refused while the orders are unfinished.
        Play.Click(lingQu);
        Assert.Equal("订单未完成，请完成任务再领取！", Play.Toast);

        // Five orders, each with 10 of 10 done.
        string done = "0-1-10-10-1-2-10-10-2-3-10-10-3-4-10-10-4-5-10-10";
        PlayerPrefs.SetString(OrderKey, done);
        // Writing PlayerPrefs alone does not update the panel; SetDingDangUI redraws it from the
        // stored string.
        Game.SetDingDangUI();
        Assert.Equal("10/10", Play.Label("DingDangPanel/Sprite/Item0/Label"));
        Play.Click(lingQu);
        Assert.Equal("订单已完成，获取100积分！", Play.Toast);
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("0/10", Play.Label("DingDangPanel/Sprite/Item" + i + "/Label")));
        Assert.Equal("100", Play.Label("Info/Panel/Money1/Label"));
        Assert.Equal("1", Play.Label("Info/Panel/LvLabel"));
        string[] fresh = PlayerPrefs.GetString(OrderKey).Split('-');
        Assert.Equal(20, fresh.Length);
        // Field i*4+3 is each order's done count, and a fresh set starts every order at zero.
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("0", fresh[i * 4 + 3]));

        PlayerPrefs.SetString(OrderKey, done);
        StartLevel(5);
        // During a round the reward is refused and the stored orders stay as they were.
        Play.Click(lingQu);
        Assert.Equal("游戏进行中，请稍候再试！", Play.Toast);
        Assert.Equal(done, PlayerPrefs.GetString(OrderKey));
    }

    [Fact]
    public void SoundEffects_IgnoreAnUnknownIndex()
    {
        Play.Start();
        // Only a started app is needed. Both indexes lie outside the clip list and play nothing.
        SoundResScript.sound.PlaySound(4);
        SoundResScript.sound.PlaySound(-1);
        Assert.Empty(Sound.playedClips);
    }

    [Fact]
    public void Rule_OrderString()
    {
        Play.Login();
        MainGameUI g = Game;
        // New orders: five distinct kinds in 0–12, sprites in 0–9, each with a total of 10 and 0
        // done.
        g.SetDingDang();
        string[] p = PlayerPrefs.GetString(OrderKey).Split('-');
        Assert.Equal(20, p.Length);
        int[] atlases = Enumerable.Range(0, 5).Select(i => int.Parse(p[i * 4])).ToArray();
        Assert.Equal(5, atlases.Distinct().Count());
        Assert.All(atlases, a => Assert.InRange(a, 0, 12));
        Assert.All(Enumerable.Range(0, 5), i => Assert.InRange(int.Parse(p[i * 4 + 1]), 0, 9));
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("10-0", p[i * 4 + 2] + "-" + p[i * 4 + 3]));
        Assert.False(g.GetTaskCompelete());

        string rest = "-3-4-10-10-5-6-10-10-7-8-10-10-9-0-10-10";
        // The first order stands at 9 of 10 and every other order is full, so one matching find
        // completes all five.
        PlayerPrefs.SetString(OrderKey, "1-2-10-9" + rest);
        g.UpdateDingDang(1, 3);                  // same kind, other sprite: not this order
        g.UpdateDingDang(2, 2);
        Assert.Equal("1-2-10-9" + rest, PlayerPrefs.GetString(OrderKey));
        Assert.False(g.GetTaskCompelete());
        // Kind 1 with sprite 2 matches, which brings the first order to 10 of 10.
        g.UpdateDingDang(1, 2);
        Assert.True(g.GetTaskCompelete());
        g.UpdateDingDang(1, 2);                  // capped at the total
        Assert.Equal("1-2-10-10" + rest, PlayerPrefs.GetString(OrderKey));

        PlayerPrefs.SetString(OrderKey, "1-2-10-10");   // broken: new orders
        Assert.False(g.GetTaskCompelete());
        Assert.Equal(20, PlayerPrefs.GetString(OrderKey).Split('-').Length);

        // Outside the review build the order reward does nothing.
        PlayerPrefs.SetString(OrderKey, "1-2-10-10" + rest);
        Play.Click("DingDangPanel/Sprite/LingQuBtn");
        Assert.Null(Play.Toast);
        Assert.Equal("1-2-10-10" + rest, PlayerPrefs.GetString(OrderKey));
    }

    [Fact]
    public void Rule_RandomRangeNoRepeat()
    {
        for (int seed = 0; seed < 200; seed++)
        {
            UnityEngine.Random.InitState(seed);
            // Over 0 to 9 with the even numbers excluded, only odd values remain. The loop checks
            // this for 200 seeds and both methods.
            Assert.Equal(1, MainGameUI.GetRandomRangeNoRe2(0, 10, new[] { 8, 0, 6, 4, 2 }) % 2);
            Assert.Equal(1, MainGameUI.GetRandomRangeNoRe(0, 10, new[] { 8, 0, 6, 4, 2 }) % 2);
            // Over 3 to 7 with 3–6 excluded, only 7 remains, so the upper bound 8 is never
            // returned.
            Assert.Equal(7, MainGameUI.GetRandomRangeNoRe2(3, 8, new[] { 3, 4, 5, 6 }));
            Assert.Equal(7, MainGameUI.GetRandomRangeNoRe(3, 8, new[] { 3, 4, 5, 6 }));
            // With no exclusion list, the result stays in 5–8.
            Assert.InRange(MainGameUI.GetRandomRangeNoRe2(5, 9), 5, 8);
        }
        HashSet<int> seen = new HashSet<int>();
        // 300 draws over 0–5 with 2 excluded reach every other value, and never 2.
        for (int i = 0; i < 300; i++) seen.Add(MainGameUI.GetRandomRangeNoRe2(0, 6, new[] { 2 }));
        Assert.Equal(new[] { 0, 1, 3, 4, 5 }, seen.OrderBy(v => v));
    }
}
