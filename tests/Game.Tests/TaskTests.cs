// Time-limited partner tasks: the cards from getMissionList, their icons, the go button
// (partner app installed or not) and the refresh.
using ByteDance.Union;
using ET;
using UnityEngine;
using Xunit;

public class TaskTests
{
    const string Task = "XianShiPanel/XianShiTask/";
    const string Card = Task + "Group/Scroll View/Grid/_item";

    static GameServer.Mission Mission(int id, string channel)
    {
        return new GameServer.Mission { id = id, name = "任务" + id, desc = "", amount = id + ".00元", type = 1, link = "", channel_id = channel, createtime = "" };
    }

    [Fact]
    public void Tasks_CardsGoButtonAndRefresh()
    {
        Play.Login();
        Play.Click("OperaUI/Panel/OpBtn4");
        Assert.Equal("0.00", Play.Label(Task + "Panel1/Label"));
        Assert.Equal("试玩合作应用A", Play.Label(Card + "1/Label1"));
        Assert.Equal("1.00元", Play.Label(Card + "2/Label2"));
        Assert.False(Play.Active(Card + "3"));
        Play.Wait(0.5f);
        Assert.NotNull(Play.Find(Card + "1/TaskIcon").GetComponent<UITexture>().mainTexture);

        Play.Click(Card + "1/QianWangBtn");     // partner_a is installed: the phone opens it
        Assert.Null(Play.Toast);
        Play.Click(Card + "2/QianWangBtn");     // partner_b is not: the task's message
        Assert.Equal("请先安装合作应用，再来完成任务", Play.Toast);

        Play.Player.balance = 2m;
        Play.Server.Settings.missions.Add(Mission(3, "partner_c"));
        Play.Click(Task + "Panel1/RefreshBtn");
        Assert.Equal("2.00", Play.Label(Task + "Panel1/Label"));
        Assert.Equal("任务3", Play.Label(Card + "3/Label1"));

        Play.Click(Task + "Panel1/TiXianBtn");
        Assert.False(Play.Active("XianShiPanel"));
        Assert.True(Play.Active("TiXianPanel"));
    }

    [Fact]
    public void Tasks_GoButtonOnlyAsksThePhoneForARealChannelOnAndroid()
    {
        Play.Login();
        AndroidPhone.Settings.partnerApps.AddRange(new[] { "ceshi", "" });   // the phone would open these
        Play.Server.Settings.missions.Clear();
        Play.Server.Settings.missions.Add(Mission(1, "ceshi"));
        Play.Server.Settings.missions.Add(Mission(2, ""));
        Play.Server.Settings.missions.Add(Mission(3, "partner_b"));
        Play.Click("OperaUI/Panel/OpBtn4");
        // cases: the test channel and an empty one show the message without asking the phone
        Play.Click(Card + "1/QianWangBtn");
        Assert.Equal(new[] { "请先安装合作应用，再来完成任务" }, ToastManager.Instance.Toasts);
        Play.Click(Card + "2/QianWangBtn");
        Assert.Equal(2, ToastManager.Instance.Toasts.Count);
        // case: not on Android, nothing is launched or shown
        ToastManager.Instance.Toasts.Clear();
        Application.platform = RuntimePlatform.WindowsEditor;
        Play.Click(Card + "3/QianWangBtn");
        Assert.Empty(ToastManager.Instance.Toasts);
    }
}
