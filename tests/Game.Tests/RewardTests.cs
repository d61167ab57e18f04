// Rewards paid through the rewarded video: the bubble red packet, the reward popups 1, 2,
// 4 (stamina) and 5 of TanCuanPanel, the withdrawal popup 6, and the popups a banned account never gets.
using System;
using ByteDance.Union;
using ET;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks each rewarded-video payout end to end: open a popup, claim through the video, then read
/// the server's player record, the popup labels, the main coin label and the switch between banner
/// and native ad. The constructor and Dispose both call Fresh, so each test starts and ends with
/// VideoInfo and the stored user data cleared. Claim hides the two-tap flow that an empty video key
/// needs. Later tests cover the build started with Login(true), where stamina is added without a
/// video, and Panel6, which opens once coins reach popWithdrawalCoins. The last test covers an
/// account whose accountstatus is "2".
/// </summary>
public class RewardTests : IDisposable
{
    const string Bubble = "HbList/QiPao1/QiPao/HongBaoBtn";
    const string Coins = "Info/Panel/Money1/Label";

    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so Fresh runs both
    /// before and after every test.
    /// </summary>
    public RewardTests() { Fresh(); }
    public void Dispose() { Fresh(); }

    /// <summary>Game statics outlive the scene: start and leave each test with no video data or key,
    /// no ad cool-down and no player data.</summary>
    internal static void Fresh()
    {
        VideoInfo.SetClear();
        // An empty key is the state that Claim and the claim buttons treat as having no video key
        // yet.
        VideoInfo.key = "";
        VideoInfo.show_etime_point = 0;
        GlobalOperate.ClearUserData();
    }

    /// <summary>Taps a claim button. Without a video key the first tap only fetches one (and loads
    /// the video), and the player taps again.</summary>
    internal static void Claim(string button)
    {
        // noKey must be read before the click, because the first tap fetches a key; read
        // afterwards, it would skip the second tap and nothing would be paid.
        bool noKey = VideoInfo.key == "";
        Play.Click(button);
        if (noKey) Play.Click(button);
        // The wait lets the video end and the payment land before callers assert.
        Play.Wait(1);
    }

    /// <summary>
    /// Read from stored user data on each access; popups show it as "ID:" plus this value.
    /// </summary>
    static string Id { get { return GlobalOperate.GetUserData("id"); } }

    [Fact]
    public void BubbleRedPacketPaysAfterTheVideoAndCountsTheDailyTask()
    {
        Play.Login();
        Play.Click(Bubble);
        Assert.True(Play.Active("TanCuanPanel/Panel3/TiXianBtn"));
        Assert.False(Play.Active("TanCuanPanel/Panel3/Label"));
        Assert.Equal("ID:" + Id, Play.Label("TanCuanPanel/Panel3/PlayerID"));
        Assert.True(Play.Active("UIMainPanel/AdPanel"));        // a native ad instead of the banner
        Assert.False(ABUBannerAd.IsShown);

        Play.Click("Panel3/TiXianBtn");                         // no key yet: fetched, the video loads
        Play.Wait(1);
        Assert.Equal(0, Play.Player.hongbao);
        // Start sets isLoading to 0, and after the first tap it is 2 while the video loads.
        Assert.Equal(2, Singeton<AdFunctionScript>.Instance.isLoading);
        Play.Click("Panel3/TiXianBtn");                         // the video plays, the red packet is paid
        Play.Wait(1);
        // One video is counted today and the bubble pays 1000 coins.
        Assert.Equal(1, Play.Player.videosToday);
        Assert.Equal(1000, Play.Player.hongbao);
        Assert.Equal("+1000", Play.Label("TanCuanPanel/Panel3/Label"));
        Assert.True(Play.Active("TanCuanPanel/Panel3/SpriteHB"));
        Assert.False(Play.Active("TanCuanPanel/Panel3/TiXianBtn"));
        Assert.Equal("1000", Play.Label(Coins));
        // The bubble's daily-task count is kept in PlayerPrefs under the player id plus "_QiPao".
        Assert.Equal(1, PlayerPrefs.GetInt(Id + "_QiPao"));

        Play.Click("Panel3/ShouXiaPanel/TiXianBtn");
        Assert.False(Play.Active("TanCuanPanel/Panel3"));
        // Closing the popup plays the effect, removes the native ad and brings the banner back.
        Assert.True(Play.Active("EffectManager/Effect"));
        Assert.False(Play.Active("UIMainPanel/AdPanel"));
        Assert.True(ABUBannerAd.IsShown);
    }

    [Fact]
    public void SpeedUpWaterAndHarvestPopupsPayTheirRedPacket()
    {
        Play.Login();
        TanCuanPanel tc = TanCuanPanel.tanCuanScript;
        // Each entry gives how to open the popup, its path, and its claim button and reward label
        // relative to that path. Panel5 keeps both the button and the label at its top level.
        var popups = new (Action open, string panel, string claim, string label)[]
        {
            (tc.ShowPanelByLingQu1, "TanCuanPanel/Panel1", "LingQuPanel/TiXianBtn", "ShouXiaPanel/Label"),
            (tc.ShowPanelByLingQu2, "TanCuanPanel/Panel2", "LingQuPanel/TiXianBtn", "ShouXiaPanel/Label"),
            (tc.ShowPanelByLingQu5, "TanCuanPanel/Panel5", "TiXianBtn", "Label"),
        };
        // The total rises by 1000 per popup, so after the third popup the player holds 3000 and
        // the main label reads "3000".
        int coins = 0;
        foreach (var p in popups)
        {
            p.open();
            // The short wait lets the popup open before its labels are read.
            Play.Wait(0.2f);
            Assert.Equal("ID:" + Id, Play.Label(p.panel + "/PlayerID"));
            Assert.False(Play.Active(p.panel + "/ShouXiaPanel"));
            Assert.True(Play.Active("UIMainPanel/AdPanel"));
            Claim(p.panel + "/" + p.claim);
            coins += 1000;
            Assert.Equal(coins, Play.Player.hongbao);
            Assert.Equal("+1000", Play.Label(p.panel + "/" + p.label));
            Assert.False(Play.Active(p.panel + "/" + p.claim));
            Assert.Equal(coins.ToString(), Play.Label(Coins));

            Play.Click(p.panel + "/ShouXiaPanel/TiXianBtn");
            Assert.False(Play.Active(p.panel));
            Assert.True(Play.Active("EffectManager/Effect"));
            Assert.True(ABUBannerAd.IsShown);
        }
    }

    [Fact]
    public void StaminaPopupAddsFiveThroughTheVideoAndEmptyStaminaRefusesSpeedUp()
    {
        Play.Login();
        Play.Player.shandian = 0;
        GlobalOperate.SetUserData("shandian", "0");
        // Stamina is zero on both the server record and the stored user data before the popup
        // opens.
        GlobalOperate.SetTiLiByPoint();

        TanCuanPanel.tanCuanScript.ShowPanelByLingQu1();
        Play.Click("Panel1/LingQuPanel/TiXianBtn");
        Assert.Equal("体力不足，请在右上角增加体力！", Play.Toast);
        // With no stamina the speed-up is refused before any video: no video point is set.
        Assert.Equal(-1, VideoInfo.GetVideoPoint());
        Play.Click("TanCuanPanel/Panel1/CloseBtn");
        Assert.False(Play.Active("TanCuanPanel/Panel1"));

        // The add button on the stamina display opens Panel4.
        Play.Click("Info/Panel/Pow/AddPowBtn");
        Assert.Equal("+5", Play.Label("Panel4/LingQuPanel/Label"));
        Assert.Equal("ID:" + Id, Play.Label("TanCuanPanel/Panel4/PlayerID"));
        Claim("Panel4/LingQuPanel/TiXianBtn");
        Assert.Equal(5, Play.Player.shandian);
        // The stamina video adds 5 stamina and pays no coins.
        Assert.Equal(0, Play.Player.hongbao);
        Assert.Equal("+5", Play.Label("Panel4/ShouXiaPanel/Label"));
        Assert.False(Play.Active("Panel4/LingQuPanel"));
        Assert.Equal("5", Play.Label("Info/Panel/Pow/Label"));
        // With stamina at 5 the add button hides.
        Assert.False(Play.Active("Info/Panel/Pow/AddPowBtn"));
        Play.Click("Panel4/ShouXiaPanel/TiXianBtn");
        Assert.False(Play.Active("TanCuanPanel/Panel4"));
    }

    [Fact]
    public void ReviewBuildStaminaPopupAddsFiveOnThePhoneWithoutAVideo()
    {
        // Login(true) sets the phone's isPut flag, and in that build the claim pays at once with
        // no video.
        Play.Login(true);
        TanCuanPanel.tanCuanScript.ShowPanelByLingQu4();
        Play.Click("Panel4/LingQuPanel/TiXianBtn");
        Assert.Equal("+5", Play.Label("Panel4/ShouXiaPanel/Label"));
        Play.Click("Panel4/ShouXiaPanel/TiXianBtn");
        Assert.False(Play.Active("TanCuanPanel/Panel4"));
        // The phone's stamina in PlayerPrefs ends at 15, five above the server's unchanged 10, and
        // no video is counted.
        Assert.Equal("15", PlayerPrefs.GetString("Game_TiLi"));
        Assert.Equal("15", Play.Label("Info/Panel/Pow/Label"));
        Assert.Equal(0, Play.Player.videosToday);
        Assert.Equal(10, Play.Player.shandian);
    }

    [Fact]
    public void WithdrawalPopupOpensWhenCoinsPassTheMarkAndLeadsToWithdrawal()
    {
        Play.Login();
        // With a mark of 2000 coins, the first claim reaches 1000 and the second reaches 2000,
        // which opens Panel6.
        Play.Server.Settings.popWithdrawalCoins = 2000;
        TanCuanPanel tc = TanCuanPanel.tanCuanScript;
        tc.ShowPanelByLingQu2();
        Claim("Panel2/LingQuPanel/TiXianBtn");
        Assert.False(Play.Active("TanCuanPanel/Panel6"));       // 1000 coins: not yet
        Play.Click("Panel2/ShouXiaPanel/TiXianBtn");
        tc.ShowPanelByLingQu2();
        Claim("Panel2/LingQuPanel/TiXianBtn");
        Assert.True(Play.Active("TanCuanPanel/Panel6"));
        Assert.Equal("ID:" + Id, Play.Label("TanCuanPanel/Panel6/PlayerID"));
        // Opening Panel6 leaves this event text in the server's player log.
        Assert.Contains("打开三千红包界面", Play.Player.logs);

        // Panel6's button opens the withdrawal panel and closes both popups.
        Play.Click("Panel6/TiXianBtn");
        Assert.True(Play.Active("UIMainPanel/TiXianPanel"));
        Assert.False(Play.Active("TanCuanPanel/Panel6"));
        Assert.False(Play.Active("TanCuanPanel/Panel2"));
    }

    [Fact]
    public void BannedAccountGetsNoRewardPopup()
    {
        Play.Login();
        // Only the stored user data is changed; every popup below opens from the same signed-in
        // session.
        GlobalOperate.SetUserData("accountstatus", "2");
        TanCuanPanel tc = TanCuanPanel.tanCuanScript;
        Play.Click(Bubble);
        tc.ShowPanelByLingQu1();
        tc.ShowPanelByLingQu2();
        tc.ShowPanelByLingQu4();
        tc.ShowPanelByLingQu5();
        // Panel3 comes from the bubble click, and the others come from the direct calls.
        for (int i = 1; i <= 5; i++) Assert.False(Play.Active("TanCuanPanel/Panel" + i), "popup " + i);

        tc.SetTanCuan6();
        // Panel6 does open, because Click asserts it exists, but its button does not reach the
        // withdrawal panel.
        Play.Click("Panel6/TiXianBtn");
        Assert.False(Play.Active("UIMainPanel/TiXianPanel"));
    }
}
