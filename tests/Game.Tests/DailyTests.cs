// Daily tasks (MeiRiPanel) and the daily sign-in (QianDaoPanel), played through the example's scene.
using System;
using ET;
using UnityEngine;
using Xunit;

public class DailyTests
{
    /// <summary>
    /// Path prefix of one row in the daily task list. The task number is appended directly, so
    /// Tasks + 1 + "/Label3" gives ".../_item1/Label3". The tests use row 1 for bubbles, 2 for the
    /// wheel and 3 for sign-in.
    /// </summary>
    const string Tasks = "MeiRiPanel/MeiRiTask/Group/Scroll View/Grid/_item";
    /// <summary>
    /// The trailing slash lets child names be appended directly, as in Sign + "CloseBtn".
    /// </summary>
    const string Sign = "QianDaoPanel/Panel/";

    /// <summary>A claim through the rewarded video: the first click fetches the video key, the second plays the video.</summary>
    internal static void Video(string button)
    {
        // Both fields are static and outlive a test, so they are reset before every claim. With
        // the key empty, the first click has to fetch a key, and the test waits 1 s before the
        // second click plays the video and 2 s before the caller checks the outcome.
        VideoInfo.key = "";
        VideoInfo.show_etime_point = 0;   // past the ad cool-down
        Play.Click(button);
        Play.Wait(1);
        Play.Click(button);
        Play.Wait(2);
    }

    /// <summary>The player's PlayerPrefs key: id + rest.</summary>
    internal static string Key(string rest) { return GlobalOperate.GetUserData("id") + rest; }

    /// <summary>yyyyMMdd of today + days.</summary>
    internal static string Day(int days) { return DateTime.Today.AddDays(days).ToString("yyyyMMdd"); }

    /// <summary>
    /// When the panel is already open it is closed first, so the OpBtn2 click always opens it anew.
    /// Tests that change PlayerPrefs between two calls then see the rows redrawn from the new data.
    /// </summary>
    static void OpenTasks()
    {
        if (Play.Active("MeiRiPanel")) Play.Click("MeiRiTask/Panel1/CloseBtn");
        Play.Click("OpBtn2");
    }

    /// <summary>
    /// Same close-then-reopen as OpenTasks, with a 0.5 s wait so the caller reads the panel only
    /// after it has settled.
    /// </summary>
    static void OpenSign()
    {
        if (Play.Active("QianDaoPanel")) Play.Click(Sign + "CloseBtn");
        Play.Click("OpBtn1");
        Play.Wait(0.5f);
    }

    /// <summary>
    /// Claims the red packet of the first bubble through the video, then closes the reward panel
    /// with its button. On a fresh login, one call moves the bubble task from nothing to "1/20".
    /// </summary>
    static void ClaimBubble()
    {
        Play.Click("HbList/QiPao1/QiPao/HongBaoBtn");
        Video("TanCuanPanel/Panel3/TiXianBtn");
        Assert.True(Play.Active("TanCuanPanel/Panel3/ShouXiaPanel/TiXianBtn"));
        Play.Click("TanCuanPanel/Panel3/ShouXiaPanel/TiXianBtn");
    }

    /// <summary>
    /// Checks the progress label, then checks that only the named button of the three is active. A
    /// name outside the list would make all three checks expect inactive.
    /// </summary>
    static void AssertTask(int item, string progress, string button)
    {
        Assert.Equal(progress, Play.Label(Tasks + item + "/Label3"));
        foreach (string b in new[] { "LingQuBtn", "QianWangBtn", "YiLingQuBtn" })
            Assert.True(Play.Active(Tasks + item + "/" + b) == (b == button), "task " + item + " " + b);
    }

    [Fact]
    public void BubbleTask_CountsClaimedBubblePackets_Upto20_AndPaysOnceThroughTheVideo()
    {
        Play.Login();
        ClaimBubble();
        OpenTasks();
        AssertTask(1, "1/20", "QianWangBtn");
        // 1 of 20 gives a slider value of 0.05, compared to three decimal places.
        Assert.Equal(0.05f, Play.Find(Tasks + "1/ProgressBar").GetComponent<UISlider>().value, 3);

        // Writes the target count straight into the counter instead of claiming 19 more bubbles.
        // The following claim then shows that the count does not go past 20.
        PlayerPrefs.SetInt(Key("_QiPao"), 20);
        Play.Click("MeiRiTask/Panel1/CloseBtn");
        ClaimBubble();                                   // the count stops at the target
        Assert.Equal(20, PlayerPrefs.GetInt(Key("_QiPao")));
        OpenTasks();
        AssertTask(1, "20/20", "LingQuBtn");
        Assert.Equal(1f, Play.Find(Tasks + "1/ProgressBar").GetComponent<UISlider>().value);

        // The coins are read before the claim so the reward can be asserted as a difference.
        long coins = Play.Player.hongbao;
        Video(Tasks + "1/LingQuBtn");
        Assert.Equal("+" + Play.Server.Settings.redPacketCoins, Play.Label("MeiRiTask/Panel3/Label"));
        Assert.Equal(coins + Play.Server.Settings.redPacketCoins, Play.Player.hongbao);
        // Paying the task removes the counter key rather than setting it to zero.
        Assert.False(PlayerPrefs.HasKey(Key("_QiPao")));
        Play.Click("MeiRiTask/Panel3/ShouXiaPanel/TiXianBtn");
        AssertTask(1, "已完成", "YiLingQuBtn");   // redrawn at once: no second claim
    }

    [Fact]
    public void WheelTask_CountsWheelRewardDaysInARow_TodayFromTheWheel()
    {
        Play.Login();
        // Yesterday and the day before are marked, but today is not. The row starts at today, so
        // it counts 0 rather than 2.
        PlayerPrefs.SetInt(Key("_XingYun_" + Day(-1)), 1);
        PlayerPrefs.SetInt(Key("_XingYun_" + Day(-2)), 1);
        OpenTasks();
        AssertTask(2, "0/3", "QianWangBtn");             // the row must reach today

        Play.Click(Tasks + "2/QianWangBtn");             // off to the wheel: exchange, spin, claim
        Play.Click("XingYunPanel/Panel/DuiHuanBtn");
        Play.Click("XingYunPanel/Panel/StartBtn");
        // Gives the spin 5 s to finish before the reward is claimed through the video.
        Play.Wait(5);
        Video("XingYunPanel/Panel/Panel3/LingQuPanel/TiXianBtn");
        Play.Click("XingYunPanel/Panel/CloseBtn");
        OpenTasks();
        AssertTask(2, "3/3", "LingQuBtn");

        long coins = Play.Player.hongbao;
        Video(Tasks + "2/LingQuBtn");
        Assert.True(Play.Active("MeiRiTask/Panel3/Label"));
        Assert.Equal(coins + Play.Server.Settings.redPacketCoins, Play.Player.hongbao);
        // The loop covers d = 0, -1 and -2, so paying the task deletes all three day keys of the
        // row.
        for (int d = 0; d >= -2; d--) Assert.False(PlayerPrefs.HasKey(Key("_XingYun_" + Day(d))));
        AssertTask(2, "已完成", "YiLingQuBtn");   // redrawn at once: no second claim
    }

    [Fact]
    public void SignTask_CountsSevenSignedDaysInARow_AndItsRewardClearsTheRow()
    {
        Play.Login();
        // Days 0, -1 and -3 are signed and day -2 is missing. The row is therefore today plus
        // yesterday: 2, shown as "2/7" and a bar of about 0.286.
        foreach (int d in new[] { 0, -1, -3 }) PlayerPrefs.SetInt(Key("_QianDao_" + Day(d)), 1);
        OpenTasks();
        AssertTask(3, "2/7", "QianWangBtn");             // a missed day ends the row
        Assert.Equal(2 / 7f, Play.Find(Tasks + "3/ProgressBar").GetComponent<UISlider>().value, 3);

        // This fills days -2 to -7, so days 0 to -7 are all signed: eight in a row. The task still
        // reads "7/7".
        for (int d = -2; d >= -7; d--) PlayerPrefs.SetInt(Key("_QianDao_" + Day(d)), 1);
        OpenTasks();
        AssertTask(3, "7/7", "LingQuBtn");
        Video(Tasks + "3/LingQuBtn");
        Assert.True(Play.Active("MeiRiTask/Panel3/Label"));
        // The reward deletes only the seven keys for days 0 to -6 that made the target. The eighth
        // day, -7, stays, as the next line checks.
        for (int d = 0; d >= -6; d--) Assert.False(PlayerPrefs.HasKey(Key("_QianDao_" + Day(d))));
        Assert.True(PlayerPrefs.HasKey(Key("_QianDao_" + Day(-7))));
        AssertTask(3, "已完成", "YiLingQuBtn");   // redrawn at once: no second claim
    }

    [Fact]
    public void SignIn_PaysThroughTheVideo_MarksTheDay_AndThenOffersNoSecondSign()
    {
        Play.Login();
        OpenSign();
        // A fresh player has no signed days, so the panel reads "0/7" and the already-signed
        // button is hidden.
        Assert.Equal("0/7", Play.Label(Sign + "Label"));
        Assert.False(Play.Active(Sign + "YiQianDaoBtn"));

        Video(Sign + "QianDaoBtn");
        Assert.Equal("+" + Play.Server.Settings.redPacketCoins, Play.Label(Sign + "Panel3/Label"));
        // The player starts this test with no coins, so after one sign-in the balance equals
        // exactly one reward.
        Assert.Equal(Play.Server.Settings.redPacketCoins, Play.Player.hongbao);
        // A sign-in is recorded twice: in the server's signDays and as a PlayerPrefs key for
        // today.
        Assert.Contains(DateTime.Today, Play.Player.signDays);
        Assert.Equal(1, PlayerPrefs.GetInt(Key("_QianDao_" + Day(0))));
        Assert.Equal("1/7", Play.Label(Sign + "Label"));
        // A one-day row lights only the first day's marker.
        Assert.True(Play.Active(Sign + "Group/Scroll View/Grid/_item1/Sprite1"));
        Assert.False(Play.Active(Sign + "QianDaoBtn"));
        Assert.True(Play.Active(Sign + "YiQianDaoBtn"));

        Play.Click(Sign + "Panel3/ShouXiaPanel/TiXianBtn");
        // After closing and reopening, the panel still shows the signed state, so that state comes
        // from the stored data and not from the old panel.
        OpenSign();
        Assert.False(Play.Active(Sign + "QianDaoBtn"));
        Assert.True(Play.Active(Sign + "YiQianDaoBtn"));
        Assert.Equal("1/7", Play.Label(Sign + "Label"));
    }

    [Fact]
    public void SignIn_RefusedWhenTheServerHasTodaySigned()
    {
        Play.Login();
        OpenSign();
        // Today is added on the server after the panel has opened. The panel still offers the sign
        // button, but the server refuses the claim.
        Play.Player.signDays.Add(DateTime.Today);        // signed meanwhile on another phone
        Video(Sign + "QianDaoBtn");
        Assert.Equal("今天已经签到过了", Play.Toast);
        Assert.Equal(0, Play.Player.hongbao);
        Assert.False(PlayerPrefs.HasKey(Key("_QianDao_" + Day(0))));
        Assert.False(Play.Active(Sign + "Panel3"));

        // The server has today but this phone has no key for today. The panel then shows a third
        // state: neither the sign button nor the signed button, only BuKeQianDaoBtn.
        OpenSign();                                      // signed, but not on this phone
        Assert.False(Play.Active(Sign + "QianDaoBtn"));
        Assert.False(Play.Active(Sign + "YiQianDaoBtn"));
        Assert.True(Play.Active(Sign + "BuKeQianDaoBtn"));
    }

    [Fact]
    public void SignStreak_CountsSignedDaysInARow_TodayOnlyWhenTheServerSaysSigned()
    {
        Play.Login();
        var p = Play.Player;
        // Each case first clears all PlayerPrefs and the server's days, so no case depends on the
        // one before. It then writes keys for the given day offsets, marks today on the server
        // when signedToday is set, and expects "count/7" with markers 1 to count lit. Only seven
        // day items exist.
        Action<int[], bool, int> check = (days, signedToday, count) =>
        {
            PlayerPrefs.DeleteAll();
            p.signDays.Clear();
            foreach (int d in days) PlayerPrefs.SetInt(Key("_QianDao_" + Day(d)), 1);
            if (signedToday) p.signDays.Add(DateTime.Today);
            OpenSign();
            string what = string.Join(",", days) + (signedToday ? " signed" : "");
            Assert.True(count + "/7" == Play.Label(Sign + "Label"), what + ": " + Play.Label(Sign + "Label"));
            for (int i = 1; i <= 7; i++)
                Assert.True(Play.Active(Sign + "Group/Scroll View/Grid/_item" + i + "/Sprite1") == (i <= count), what + " day " + i);
            Assert.False(Play.Active(Sign + "Group/Scroll View/Grid/_item8"));
        };
        // Today is not signed, so counting starts from yesterday: days -1 and -2 give 2.
        check(new[] { -1, -2 }, false, 2);                       // day 3 is next
        // Days 0, -1 and -2 count. Day -3 is missing, so day -4 falls outside the row: 3.
        check(new[] { 0, -1, -2, -4 }, true, 3);
        check(new[] { 0, -1 }, false, 1);                        // the server has not taken today's sign
        check(new[] { -1, -2 }, true, 2);                        // signed elsewhere: this phone counts the days before
        check(new[] { -1, -3, -4 }, false, 1);                   // a missed day ends the row
        // Eight days in a row without today give 6. As the expected counts here and in the next
        // case show, only the seven days ending today are read, and today counts only when the
        // server has it.
        check(new[] { -1, -2, -3, -4, -5, -6, -7, -8 }, false, 6);
        check(new[] { 0, -1, -2, -3, -4, -5, -6, -7, -8 }, true, 7);

        // State from the last case: days 0 to -8 signed, server signed. Removing day -3 would cut
        // the row to 3, yet the label stays "7/7" because this flag says the 7-day reward was paid
        // today.
        PlayerPrefs.SetInt(Key("_QianDao_" + Day(0) + "_QianDaoLingJiang"), 1);   // the 7-day task paid today
        PlayerPrefs.DeleteKey(Key("_QianDao_" + Day(-3)));
        OpenSign();
        Assert.Equal("7/7", Play.Label(Sign + "Label"));
    }
}
