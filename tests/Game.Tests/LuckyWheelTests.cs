// The lucky wheel (XingYunPanel): exchange stamina for spins, spin (the RotateCtrl wheel slows to a
// stop, then the reward popup opens), claim through the rewarded video, ten spins a day.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the lucky wheel through the UI and checks each step against the server's player record,
/// the panel labels and PlayerPrefs. Both tests sign in fresh and open the wheel with OpBtn3. The
/// first test trades one stamina for ten spins, times a spin by reading the spinner's speed and
/// angle between waits, then claims through DailyTests.Video and checks the day flag. The second
/// test covers an exchange with no stamina and the ten-spin limit. Speed and Angle look up
/// SpriteCenter on every read, so each value is from the current frame.
/// </summary>
public class LuckyWheelTests
{
    /// <summary>
    /// Every wheel path is built by appending to this prefix, so the trailing slash is needed.
    /// </summary>
    const string Wheel = "XingYunPanel/Panel/";

    /// <summary>
    /// The tests treat 0 as stopped and a value strictly between 0 and 1 as still slowing.
    /// </summary>
    static float Speed { get { return Play.Find(Wheel + "SpriteCenter").GetComponent<RotateCtrl>().speed; } }
    static float Angle { get { return Play.Find(Wheel + "SpriteCenter").transform.eulerAngles.z; } }

    [Fact]
    public void Wheel_ExchangeSpinAndClaim_MarksTheDay_AndTheNextSpinCanBeClaimedToo()
    {
        Play.Login();
        Play.Click("OpBtn3");
        // Until spins are exchanged the start button is hidden, so no spin can begin.
        Assert.False(Play.Active(Wheel + "StartBtn"));
        Play.Click(Wheel + "DuiHuanBtn");
        Assert.Equal("兑换成功，获得10次抽奖次数", Play.Toast);
        // The exchange costs exactly one stamina; for example, a startStamina of 3 leaves 2.
        Assert.Equal(Play.Server.Settings.startStamina - 1, Play.Player.shandian);
        Assert.False(Play.Active(Wheel + "DuiHuanBtn"));
        Assert.Equal("剩余抽奖次数：10", Play.Label(Wheel + "Label"));

        // The angle is taken before the click so the later comparison proves the wheel turned.
        float angle = Angle;
        Play.Click(Wheel + "StartBtn");
        // The count drops when the spin starts, not when it stops.
        Assert.Equal("剩余抽奖次数：9", Play.Label(Wheel + "Label"));
        Play.Wait(2.5f);                                 // the spin lasts 3 to 5 s
        Assert.InRange(Speed, 0.01f, 0.99f);
        // The wheel has moved, and the reward popup must not appear while it is still turning.
        Assert.NotEqual(angle, Angle);
        Assert.False(Play.Active(Wheel + "Panel3"));
        Play.Wait(2.5f);
        // Five seconds have passed in total, which covers the longest spin, so the speed must be
        // exactly zero.
        Assert.Equal(0f, Speed);
        // A speed of zero alone does not prove the wheel has stopped; the angle must also stay the
        // same across another half second.
        angle = Angle;
        Play.Wait(0.5f);
        Assert.Equal(angle, Angle);
        Assert.True(Play.Active(Wheel + "Panel3/LingQuPanel/TiXianBtn"));
        // The reward label stays hidden until the video claim pays.
        Assert.False(Play.Active(Wheel + "Panel3/Label"));

        DailyTests.Video(Wheel + "Panel3/LingQuPanel/TiXianBtn");
        Assert.Equal("+" + Play.Server.Settings.redPacketCoins, Play.Label(Wheel + "Panel3/Label"));
        Assert.Equal(Play.Server.Settings.redPacketCoins, Play.Player.hongbao);
        // The day flag's key is DailyTests.Key applied to "_XingYun_" plus today's
        // DailyTests.Day(0), and a claim sets it to 1.
        Assert.Equal(1, PlayerPrefs.GetInt(DailyTests.Key("_XingYun_" + DailyTests.Day(0))));
        Play.Click(Wheel + "Panel3/ShouXiaPanel/TiXianBtn");
        Assert.False(Play.Active(Wheel + "Panel3"));

        // After a claim, the next spin still offers LingQuPanel rather than ShouXiaPanel, so the
        // day flag does not block later claims.
        Play.Click(Wheel + "StartBtn");
        Play.Wait(5);
        Assert.True(Play.Active(Wheel + "Panel3/LingQuPanel/TiXianBtn"));
        Assert.False(Play.Active(Wheel + "Panel3/ShouXiaPanel"));
    }

    [Fact]
    public void Wheel_ExchangeNeedsStamina_AndSpinsStopAtTenADay()
    {
        Play.Login();
        // Stamina is zeroed on the server record and in the stored user data, so the two copies
        // agree.
        Play.Player.shandian = 0;
        GlobalOperate_SetStamina("0");
        Play.Click("OpBtn3");
        Play.Click(Wheel + "DuiHuanBtn");                // no stamina: the stamina popup instead
        // Panel4 of TanCuanPanel is the stamina popup, and it opens in place of granting spins.
        Assert.True(Play.Active("TanCuanPanel/Panel4"));
        Assert.True(Play.Active(Wheel + "DuiHuanBtn"));
        Assert.False(Play.Active(Wheel + "StartBtn"));

        Play.Player.shandian = 1;
        GlobalOperate_SetStamina("1");
        Play.Click(Wheel + "DuiHuanBtn");
        Assert.Equal(0, Play.Player.shandian);
        // The loop spends all ten spins; each waits the longest spin time and closes the popup
        // without claiming.
        for (int i = 1; i <= 10; i++)
        {
            Play.Click(Wheel + "StartBtn");
            Play.Wait(5);
            Play.Click(Wheel + "Panel3/CloseBtn");
        }
        Assert.Equal("剩余抽奖次数：0", Play.Label(Wheel + "Label"));
        Play.Click(Wheel + "StartBtn");
        Assert.Equal("今天抽奖次数已达上限，请明天再试！", Play.Toast);
        // The refused eleventh press leaves the wheel still.
        Assert.Equal(0f, Speed);
        Play.Wait(5);
        Assert.False(Play.Active(Wheel + "Panel3"));

        Play.Click(Wheel + "CloseBtn");                  // the next opening keeps the day's count
        Play.Click("OpBtn3");
        // After reopening, the start button is still shown because spins were exchanged today;
        // only the counter is at zero.
        Assert.True(Play.Active(Wheel + "StartBtn"));
        Assert.Equal("剩余抽奖次数：0", Play.Label(Wheel + "Label"));
    }

    /// <summary>The stamina the phone last got from the server (the user record the game keeps).</summary>
    static void GlobalOperate_SetStamina(string value) { ET.GlobalOperate.SetUserData("shandian", value); }
}
