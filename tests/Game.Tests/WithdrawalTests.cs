// Withdrawal: the options from cashlist, direct and after-video withdrawals, the result
// panel, refusals, the trial withdrawal, the cash log, the QQ-group popup and the cool-down.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ET;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the withdrawal panel by clicks, checking the server player's hongbao, balance and cash
/// logs, the result panel TiXianApplyPanel and the counters TiXianPanel keeps in statics. Open
/// signs a new player in, clears the video state and the cool-down, sets coins and balance on the
/// server record, and opens the panel. An attempt starts a ten-second cool-down, so a test that
/// needs another attempt calls CoolDownFrom first. CoolDownFrom writes VideoInfo's private static
/// tiXianTime by reflection. Rows reads the visible cash-log rows as one string each, so whole
/// lists can be compared.
/// </summary>
public class WithdrawalTests
{
    const string Panel = "TiXianPanel/Panel/";
    const string Options = Panel + "Group1/Scroll View/Grid/_item";
    const string Apply = "TiXianApplyPanel/";

    /// <summary>Sets the withdrawal cool-down's start (VideoInfo keeps it across tests): msAgo, or never when -1.</summary>
    static void CoolDownFrom(long msAgo = -1)
    {
        // -1 stores 0. Any other value stores now (from GetTimeStampLong, parsed as milliseconds)
        // minus msAgo, so 100 puts the last attempt 0.1 s ago.
        long t = msAgo < 0 ? 0 : long.Parse(GlobalOperate.GetTimeStampLong()) - msAgo;
        typeof(VideoInfo).GetField("tiXianTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, t);
    }

    /// <summary>Signs a new player in with these coins and opens the withdrawal panel from the main screen.</summary>
    static void Open(long coins, decimal balance = 0m)
    {
        // Login clears the stored user data, so the video state is reset after it, leaving no key
        // or point from an earlier test.
        Play.Login();
        CoolDownFrom();
        VideoInfo.key = "";
        VideoInfo.SetClear();
        VideoInfo.show_etime_point = 0;
        // Coins and balance are set before the panel opens so that it shows them.
        Play.Player.hongbao = coins;
        Play.Player.balance = balance;
        Play.Click("Info/Panel/Money1/TiXianBtn");
    }

    [Fact]
    public void Withdraw_FirstDirectlyThenAfterAVideo()
    {
        Open(5000);
        // tiXianCount is static and outlives tests, so its starting value is recorded rather than
        // assumed to be 0.
        int session = TiXianPanel.tiXianCount;
        Assert.Equal("0.30元", Play.Label(Options + "1/Toggle/Label"));
        Assert.Equal("剩余3次", Play.Label(Options + "2/Toggle/Sprite/Label"));
        // The first option, 0.30元, is selected by default, and there is no sixth option.
        Assert.True(Play.Toggle(Options + "1/Toggle"));
        Assert.False(Play.Active(Options + "6"));

        Play.Click(Panel + "Panel1/TiXianBtn1");
        // The direct withdrawal takes 3000 coins, from 5000 down to 2000, and plays no video.
        Assert.Equal(2000, Play.Player.hongbao);
        Assert.Single(Play.Player.cashLogs);
        Assert.Equal(session + 1, TiXianPanel.tiXianCount);   // counts for the session
        Assert.Equal(0, Play.Player.videosToday);
        Assert.Equal("恭喜提现成功！", Play.Label(Apply + "Msg1"));
        // 2000 coins show as about 0.20元, that is, 10000 coins to one yuan.
        Assert.Equal("约0.20元", Play.Label(Panel + "Panel1/Money1"));
        Play.Click(Apply + "JiXuBtn");
        Assert.False(Play.Active("TiXianApplyPanel"));

        // Withdrawn before (cashfirst 1) and the server asks a video a withdrawal: the first tap
        // gets the video key and loads the video, the second plays it, then the money is paid.
        CoolDownFrom();
        // Option 2 is 1.00 yuan, or 10000 coins, so 12000 leaves 2000.
        Play.Player.hongbao = 12000;
        Play.Click(Options + "2/Toggle");
        // The options are exclusive: selecting the second clears the first.
        Assert.False(Play.Toggle(Options + "1/Toggle"));
        Play.Click(Panel + "Panel1/TiXianBtn1");
        // The first tap only sets the video point to TYPE_DOCASH; nothing is paid or logged yet.
        Assert.Equal((int)CallVideoSourceType.TYPE_DOCASH, VideoInfo.GetVideoPoint());
        Assert.Single(Play.Player.cashLogs);
        Play.Click(Panel + "Panel1/TiXianBtn1");
        Play.Wait(1);
        Assert.Equal(1, Play.Player.videosToday);
        Assert.Equal(2000, Play.Player.hongbao);
        Assert.Equal(1.00m, Play.Player.cashLogs[1].money);
        Assert.Equal("恭喜提现成功！", Play.Label(Apply + "Msg1"));
        // The point goes back to -1 once the money is paid.
        Assert.Equal(-1, VideoInfo.GetVideoPoint());
    }

    [Fact]
    public void Withdraw_AVideoIsAskedAfterTheFirstWhenTheServerSaysOrAfterOneThisSession()
    {
        Open(100000);
        Play.Server.Settings.excuseVideoTixianNum = 0;
        // The server setting and the stored user data are both set to 0 so they agree.
        GlobalOperate.SetUserData("excuse_video_tixian_num", "0");
        GlobalOperate.SetUserData("cashfirst", "1");   // withdrawn before
        Play.Click(Options + "3/Toggle");
        // case: cashfirst 1, no video withdrawals from the server, one this session -> a video
        TiXianPanel.tiXianCount = 1;
        Play.Click(Panel + "Panel1/TiXianBtn1");
        Assert.Equal((int)CallVideoSourceType.TYPE_DOCASH, VideoInfo.GetVideoPoint());
        Assert.Empty(Play.Player.cashLogs);
        // case: cashfirst 1, none from the server, none this session -> paid at once
        VideoInfo.SetClear();
        TiXianPanel.tiXianCount = 0;
        CoolDownFrom();
        Play.Click(Panel + "Panel1/TiXianBtn1");
        Assert.Single(Play.Player.cashLogs);
        Assert.Equal(-1, VideoInfo.GetVideoPoint());
    }

    [Fact]
    public void Withdraw_RefusedWithoutAnAmountOrEnoughCoins()
    {
        // case: the server offers no amounts
        List<GameServer.CashOption> offered = new List<GameServer.CashOption>();
        Play.Login();
        // The default options are kept aside so the second case can restore them.
        offered.AddRange(Play.Server.Settings.cashOptions);
        Play.Server.Settings.cashOptions.Clear();
        CoolDownFrom();
        Play.Player.hongbao = 50000;
        Play.Click("Info/Panel/Money1/TiXianBtn");
        Assert.False(Play.Active(Options + "1"));
        // With no option to choose, the tap is refused with a toast and nothing is logged.
        Play.Click(Panel + "Panel1/TiXianBtn1");
        Assert.Equal("请选择提现金额！", Play.Toast);
        Assert.Empty(Play.Player.cashLogs);

        // case: not enough coins: isDoCash refuses (errcode 1), the result panel shows why
        Play.Server.Settings.cashOptions.AddRange(offered);
        // The panel is closed and reopened so it lists the restored options.
        Play.Click(Panel + "Panel1/CloseBtn");
        Play.Click("Info/Panel/Money1/TiXianBtn");
        CoolDownFrom();
        // 2999 coins is one short of the 3000 the default first option needs.
        Play.Player.hongbao = 2999;
        int successes = TiXianPanel.tiXianCount;
        Play.Click(Panel + "Panel1/TiXianBtn1");
        Assert.Equal("红包余额不足", Play.Label(Apply + "Msg2"));
        Assert.True(Play.Active(Apply + "BG_apply"));
        Assert.False(Play.Active(Apply + "Msg1") || Play.Active(Apply + "JiXuBtn") || Play.Active(Apply + "QianWangBtn"));
        Assert.Empty(Play.Player.cashLogs);
        Assert.Equal(2999, Play.Player.hongbao);
        // A refusal leaves coins, logs and the session count unchanged.
        Assert.Equal(successes, TiXianPanel.tiXianCount);
    }

    [Fact]
    public void TrialWithdrawal_PaidFromTheBalanceOrRefused()
    {
        // This player has no coins and a trial balance of 1 yuan.
        Open(0, 1m);
        Assert.Equal("1.00", Play.Label(Panel + "Panel1/Money2"));
        int successes = TiXianPanel.shiWanCount;
        Play.Click(Panel + "Panel1/TiXianBtn2");
        // The trial withdrawal takes the 0.30 option from the balance: 1.00 becomes 0.70, and
        // shiWanCount rises by one.
        Assert.Equal(0.70m, Play.Player.balance);
        Assert.Equal("恭喜提现成功！", Play.Label(Apply + "Msg1"));
        Assert.Equal("约0.70元", Play.Label(Panel + "Panel1/Money2"));
        Assert.Equal(successes + 1, TiXianPanel.shiWanCount);
        Play.Click(Apply + "JiXuBtn");

        Play.Click(Panel + "Group2/Scroll View/Grid/_item6/Toggle");   // 50 yuan
        Play.Click(Panel + "Panel1/TiXianBtn2");
        // The refusal leaves the balance at 0.70.
        Assert.Equal(0.70m, Play.Player.balance);
        Assert.Equal("试玩余额不足", Play.Label(Apply + "Msg2"));
        // QianWangBtn closes the result panel and opens the task panel, XianShiPanel.
        Play.Click(Apply + "QianWangBtn");
        Assert.False(Play.Active("TiXianApplyPanel"));
        Assert.True(Play.Active("XianShiPanel"));
    }

    static string[] Rows()
    {
        Transform grid = Play.Find("TiXianRecordPanel/Scroll View/Grid").transform;
        List<string> rows = new List<string>();
        foreach (Transform row in grid)
        {
            // Only active rows count.
            if (!row.gameObject.activeSelf) continue;
            // Each row joins Label1 to Label5 with spaces: channel, player id, amount, time and
            // status.
            rows.Add(string.Join(" ", new[] { 1, 2, 3, 4, 5 }.Select(i => row.Find("Label" + i).GetComponent<UILabel>().text)));
        }
        return rows.ToArray();
    }

    [Fact]
    public void CashLog_NewestFirstAndTheSameOrderEachOpening()
    {
        Open(0);
        Play.Click(Panel + "Panel1/TiXianRecordBtn");
        // With no logs, the empty-list label shows and the grid is hidden.
        Assert.True(Play.Active("TiXianRecordPanel/Scroll View/Label"));
        Assert.False(Play.Active("TiXianRecordPanel/Scroll View/Grid"));
        Play.Click("TiXianRecordPanel/CloseBtn");
        GameServer.Player p = Play.Player;
        DateTime t = new DateTime(2026, 1, 2, 3, 4, 5);
        // The logs are added oldest first, with statuses 1, 2 and 0, which map to the status texts
        // in shown.
        p.cashLogs.Add(new GameServer.CashLog { money = 0.3m, time = t, status = 1 });
        p.cashLogs.Add(new GameServer.CashLog { money = 1m, time = t.AddDays(1), status = 2 });
        p.cashLogs.Add(new GameServer.CashLog { money = 5m, time = t.AddDays(2), status = 0 });
        string[] shown =
        {
            "微信 " + p.id + " 5.00元 2026-01-04 03:04:05 审核中",
            "微信 " + p.id + " 1.00元 2026-01-03 03:04:05 提现失败",
            "微信 " + p.id + " 0.30元 2026-01-02 03:04:05 提现成功",
        };
        Play.Click(Panel + "Panel1/TiXianRecordBtn");
        // The panel lists the newest first.
        Assert.Equal(shown, Rows());
        Assert.True(Play.Active("TiXianRecordPanel/Scroll View/Grid"));
        Assert.False(Play.Active("TiXianRecordPanel/Scroll View/Label"));
        Play.Click("TiXianRecordPanel/CloseBtn");
        Assert.False(Play.Active("TiXianRecordPanel"));
        Play.Click(Panel + "Panel1/TiXianRecordBtn");
        // Reopening gives the same order, not a reversed one.
        Assert.Equal(shown, Rows());

        // The new log is added while the panel is closed and shows at the top on the next opening.
        p.cashLogs.Add(new GameServer.CashLog { money = 10m, time = t.AddDays(3), status = 0 });
        Play.Click("TiXianRecordPanel/CloseBtn");
        Play.Click(Panel + "Panel1/TiXianRecordBtn");
        Assert.Equal(new[] { "微信 " + p.id + " 10.00元 2026-01-05 03:04:05 审核中" }.Concat(shown), Rows());
    }

    [Fact]
    public void Withdraw_ServerAsksToJoinTheQQGroupFirst()
    {
        Open(5000);
        // With popQq at 1, the withdrawal opens the QQ-group popup instead of paying: no log is
        // written and the coins stay at 5000.
        Play.Server.Settings.popQq = 1;
        Play.Click(Panel + "Panel1/TiXianBtn1");
        Assert.True(Play.Active("EnterQQPanel/Panel"));
        Assert.Equal("123456789", Play.Label("EnterQQPanel/Panel/Label"));
        Assert.Empty(Play.Player.cashLogs);
        Assert.Equal(5000, Play.Player.hongbao);
        Play.Click("EnterQQPanel/Panel/EnterBtn");
        // The enter button hands the group number to the phone.
        Assert.Equal("123456789", AndroidPhone.QQGroup);
        Play.Click("EnterQQPanel/Panel/CloseBtn");
        Assert.False(Play.Active("EnterQQPanel/Panel"));
    }

    [Fact]
    public void Withdraw_CoolsDownTenSecondsAfterAnAttempt()
    {
        Open(0);
        // cases: 0.1 s, 9.6 s after the last attempt (under a second left), both buttons
        CoolDownFrom(100);
        Play.Click(Panel + "Panel1/TiXianBtn1");
        // At 0.1 s after an attempt, the toast asks for 9 more seconds.
        Assert.Equal("提现冷却中，请9秒后重试！", Play.Toast);
        CoolDownFrom(9600);
        Play.Click(Panel + "Panel1/TiXianBtn2");
        // At 9.6 s the toast asks for 1 second, so the trial button is also held, and the result
        // panel stays closed.
        Assert.Equal("提现冷却中，请1秒后重试！", Play.Toast);
        Assert.False(Play.Active("TiXianApplyPanel"));
        // case: 10 s after -> the attempt goes on (refused: no coins) and starts a new cool-down
        CoolDownFrom(10000);
        // At exactly 10 s the attempt goes ahead.
        Play.Click(Panel + "Panel1/TiXianBtn1");
        Assert.Equal("红包余额不足", Play.Label(Apply + "Msg2"));
        Play.Click(Apply + "CloseBtn");
        Play.Click(Panel + "Panel1/TiXianBtn1");
        // The refused attempt starts a new cool-down, so an immediate retry asks for 9 seconds
        // again.
        Assert.Equal("提现冷却中，请9秒后重试！", Play.Toast);
        Assert.False(Play.Active("TiXianApplyPanel"));
    }
}
