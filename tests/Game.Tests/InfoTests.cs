// The main screen's player info (normal and review build), the player-info panel and the QQ-group popup.
using ET;
using UnityEngine;
using Xunit;

public class InfoTests
{
    /// <summary>
    /// Finds an AudioSource by name under UI Root's Global object.
    /// </summary>
    static AudioSource Audio(string name) { return GameObject.Find("UI Root").transform.Find("Global/" + name).GetComponent<AudioSource>(); }

    [Fact]
    public void MainInfo_NormalBuildShowsServerData_ReviewBuildHidesMoneyAndAds()
    {
        // The static banner flag is reset, so the later assert shows that the sign-in itself
        // turned the banner on.
        BannerAdMng.isShowBanner = false;
        Play.Start();
        // The settings are changed after Start and before SignIn, so the sign-in reply carries
        // them.
        Play.Server.Settings.startCoins = 12345;
        Play.Server.Settings.startBalance = 1.5;
        Play.Server.Settings.startStamina = 7;
        Play.SignIn();
        Assert.Equal("12345", Play.Label("Info/Panel/Money1/Label"));
        Assert.Equal("1.50元", Play.Label("Info/Panel/Money2/Label"));
        Assert.Equal("7", Play.Label("Info/Panel/Pow/Label"));
        Assert.False(Play.Active("Info/Panel/Pow/AddPowBtn"));
        Assert.Equal("ID:" + Play.Player.id, Play.Label("Info/Panel/Sprite/PlayerID"));
        Assert.NotNull(Play.Find("Info/Panel/IconFrame/Icon").GetComponent<UITexture>().mainTexture);
        // The normal build leaves the level label empty; the review build shows "0".
        Assert.Equal("", Play.Label("Info/Panel/LvLabel"));
        Assert.True(BannerAdMng.isShowBanner);
        Assert.True(Play.Active("UIMainPanel/AdPanel"));
        Assert.False(Play.Active("UIMainPanel/EnterQQ"));   // server showQq 0

        // Review build: coins, stamina and level kept on the phone; no banner, native ad or QQ setting applied.
        BannerAdMng.isShowBanner = false;
        // In the review build the coins show 0 even though the server has 12345, and stamina and
        // level come from the phone.
        Play.Start(isPut: true);
        Play.Server.Settings.startCoins = 12345;
        Play.SignIn();
        Assert.Equal("0", Play.Label("Info/Panel/Money1/Label"));
        Assert.Equal("10", Play.Label("Info/Panel/Pow/Label"));
        Assert.Equal("0", Play.Label("Info/Panel/LvLabel"));
        Assert.Equal("ID:" + Play.Player.id, Play.Label("Info/Panel/Sprite/PlayerID"));
        Assert.False(BannerAdMng.isShowBanner);
        Assert.False(Play.Active("UIMainPanel/AdPanel"));
    }

    [Fact]
    public void PlayerInfo_SoundToggles_AgreementViews_AccountDeletion()
    {
        Play.Login();
        Play.Click("Info/Panel/IconFrame");
        Assert.True(Play.Active("InfoPanel/Panel"));
        Assert.Equal("玩家" + Play.Player.id, Play.Label("InfoPanel/Panel/NickName"));
        Assert.Equal(Play.Player.id.ToString(), Play.Label("InfoPanel/Panel/PlayerID"));

        // Each pair is a toggle and the audio source it controls. One click mutes the source to 0
        // and changes the label; a second click sets 0.5 and restores the label.
        foreach (string[] t in new[] { new[] { "MusicToggle", "AudioSourceMusic" }, new[] { "SoundToggle", "AudioSourceSound" } })
        {
            Play.Click("InfoPanel/Panel/" + t[0]);
            Assert.Equal(0f, Audio(t[1]).volume);
            Assert.Equal("关闭", Play.Label("InfoPanel/Panel/" + t[0] + "/Label"));
            Play.Click("InfoPanel/Panel/" + t[0]);
            Assert.Equal(0.5f, Audio(t[1]).volume);
            Assert.Equal("开启", Play.Label("InfoPanel/Panel/" + t[0] + "/Label"));
        }

        foreach (string[] v in new[] { new[] { "YongHuXieYi", "XieYiPanel" }, new[] { "YinSiZhengChe", "YinSiPanel" } })
        {
            Play.Click("InfoPanel/Panel/" + v[0]);
            Assert.True(Play.Active("InfoPanel/Panel/" + v[1]));
            Play.Click("InfoPanel/Panel/" + v[1] + "/Canvas/Image/AgreeBtn");
            Assert.False(Play.Active("InfoPanel/Panel/" + v[1]));
        }

        Play.Click("InfoPanel/Panel/CloseBtn");   // closed and opened again: one reply handler still
        Play.Click("Info/Panel/IconFrame");
        int replies = 0;
        // Counts the reply log lines to prove that opening the panel twice left only one reply
        // handler.
        Application.LogCallback count = (text, stack, type) => { if (text.StartsWith("ZhuXiaoCallBack:")) replies++; };
        Application.logMessageReceived += count;
        Play.Click("InfoPanel/Panel/ZhuXiaoBtn");
        // Cancelling keeps the account and the login.
        Play.Click("ZhuXiaoPanel/Panel/CancelBtn");
        Assert.False(Play.Active("InfoPanel/Panel/ZhuXiaoPanel"));
        Assert.NotNull(Play.Player);
        // The token is read before deletion so the server's player can be looked up afterwards.
        string token = GlobalOperate.GetUserData("token");
        Play.Click("InfoPanel/Panel/ZhuXiaoBtn");
        Play.Click("ZhuXiaoPanel/Panel/ConfirmBtn");
        // After the reply, the server has no player for the token, the login flag and stored token
        // are cleared, and the login screen is back.
        Play.Wait(0.5f);
        Assert.Null(Play.Server.FindPlayer(token));
        Application.logMessageReceived -= count;
        Assert.Equal(1, replies);
        Assert.False(GlobalOperate.isLogin);
        Assert.Equal("", GlobalOperate.GetUserData("token"));
        Assert.False(Play.Active("UIMainPanel"));
        Assert.True(Play.Active("UILoginPanel/WXLogin"));
        Assert.False(Play.Active("UILoginPanel/Mask"));
    }

    [Fact]
    public void QQGroupPopup_FromMainScreen()
    {
        Play.Start();
        // showQq is set to 1 before sign-in so the main screen shows the QQ button (with 0 it
        // stays hidden).
        Play.Server.Settings.showQq = 1;
        Play.SignIn();
        MainGameUI game = MainGameUI.instance;
        Play.Click("UIMainPanel/EnterQQ");
        Assert.True(Play.Active("EnterQQPanel/Panel"));
        Assert.Equal("123456789", Play.Label("EnterQQPanel/Panel/Label"));
        Assert.Contains("主界面弹出加群界面", Play.Player.logs);
        Play.Click("EnterQQPanel/Panel/EnterBtn");
        // The number shown in the popup is the one passed to the phone when Enter is clicked.
        Assert.Equal("123456789", AndroidPhone.QQGroup);
        Play.Click("EnterQQPanel/Panel/CloseBtn");
        Assert.False(Play.Active("EnterQQPanel/Panel"));
        Assert.Equal(1, game.corState);
    }
}
