/*
 * Drives a panel of three daily task rows, QiPao, XingYun and QianDao, with targets of 20, 3 and
 * 7. Their progress is read from PlayerPrefs under keys built from the user id and the network
 * date. OnEnable redraws each row, registers the three server-reply handlers, closes the banner
 * and calls ShowHideADView; OnDisable removes the handlers. A claim click passes a button gate and
 * the ad cooldown, records a video point and starts a server request. The matching reply handler
 * then either shows the reward panel, writes today's claim flag and redraws the row, or routes the
 * error to a popup or toast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ByteDance.Union;
using ET;
using LitJson;
using System;
using System.Globalization;

public class MeiRiPanel : MonoBehaviour
{

	/// <summary>
	/// All of these public references are reassigned in Awake from fixed child paths, so values set
	/// in the Inspector are replaced; renaming a child makes Find return null and Awake throw.
	/// </summary>
	public GameObject item1;
	public GameObject item2;
	public GameObject item3;
	public UIButton lingQuBtn1;
	public UIButton lingQuBtn2;
	public UIButton lingQuBtn3;
	public UIButton yiLingQuBtn1;
	public UIButton yiLingQuBtn2;
	public UIButton yiLingQuBtn3;
	public UIButton qiWangBtn1;
	public UIButton qiWangBtn2;
	public UIButton qiWangBtn3;
	public UISlider slider1;
	public UISlider slider2;
	public UISlider slider3;
	public UIButton closeBtn;
	public UIButton closeHongBaoBtn;
	public UIButton shouXiaBtn;
	public GameObject panel3;


	/// <summary>
	/// Each row lives under a _itemN node with three buttons and a progress bar. The Get* methods
	/// toggle the three buttons of a row as a set, so exactly one of LingQu, YiLingQu and QianWang
	/// is active.
	/// </summary>
	private void Awake()
	{
		lingQuBtn1 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item1/LingQuBtn").GetComponent<UIButton>();
		yiLingQuBtn1 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item1/YiLingQuBtn").GetComponent<UIButton>();
		qiWangBtn1 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item1/QianWangBtn").GetComponent<UIButton>();
		slider1 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item1/ProgressBar").GetComponent<UISlider>();

		lingQuBtn2 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item2/LingQuBtn").GetComponent<UIButton>();
		yiLingQuBtn2 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item2/YiLingQuBtn").GetComponent<UIButton>();
		qiWangBtn2 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item2/QianWangBtn").GetComponent<UIButton>();
		slider2 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item2/ProgressBar").GetComponent<UISlider>();

		lingQuBtn3 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item3/LingQuBtn").GetComponent<UIButton>();
		yiLingQuBtn3 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item3/YiLingQuBtn").GetComponent<UIButton>();
		qiWangBtn3 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item3/QianWangBtn").GetComponent<UIButton>();
		slider3 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item3/ProgressBar").GetComponent<UISlider>();

		item1 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item1").gameObject;
		item2 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item2").gameObject;
		item3 = transform.Find("MeiRiTask/Group/Scroll View/Grid/_item3").gameObject;

		closeBtn = transform.Find("MeiRiTask/Panel1/CloseBtn").gameObject.GetComponent<UIButton>();
		closeHongBaoBtn = transform.Find("MeiRiTask/Panel3/CloseBtn").gameObject.GetComponent<UIButton>();
		shouXiaBtn = transform.Find("MeiRiTask/Panel3/ShouXiaPanel/TiXianBtn").gameObject.GetComponent<UIButton>();
		panel3 = transform.Find("MeiRiTask/Panel3").gameObject;
		// Assigning onClick replaces any handler already on that listener rather than adding
		// another, so running Awake again does not stack callbacks.
		UIEventListener.Get(closeBtn.gameObject).onClick = CloseBtnOnClick;
		UIEventListener.Get(qiWangBtn1.gameObject).onClick = QianWangOnClick1;
		UIEventListener.Get(qiWangBtn2.gameObject).onClick = QianWangOnClick2;
		UIEventListener.Get(qiWangBtn3.gameObject).onClick = QianWangOnClick3;

		UIEventListener.Get(lingQuBtn1.gameObject).onClick = LingQuOnClick1;
		UIEventListener.Get(lingQuBtn2.gameObject).onClick = LingQuOnClick2;
		UIEventListener.Get(lingQuBtn3.gameObject).onClick = LingQuOnClick3;

		UIEventListener.Get(closeHongBaoBtn.gameObject).onClick = CloseHongBaoBtnOnClick;
		UIEventListener.Get(shouXiaBtn.gameObject).onClick = ShouXiaOnClick;
	}



	/// <summary>
	/// Both this button and the reward panel's close button only hide panel3, because the reward
	/// was already applied in the reply handler before panel3 was shown.
	/// </summary>
	private void ShouXiaOnClick(GameObject go)
	{
		panel3.SetActive(false);
	}

	private void CloseHongBaoBtnOnClick(GameObject go)
	{
		panel3.SetActive(false);
	}

	/// <summary>
	/// This claim handler has the same shape as the other two, differing only in the logged text
	/// and the video point (9 here, 8 for XingYun, 6 for QiPao). The reward arrives later through
	/// the GiveWeathRedPacketByMeiRiQianDao event handled by QianDaoCallBack.
	/// </summary>
	private void LingQuOnClick3(GameObject go)
	{
		if (!GlobalOperate.SetIsCanBtn())
		{
			return;
		}
		if (!CheckCD())
		{
			return;
		}
		AndroidUnity.au.RequestServer("uploadLog", "", "log=前端点击了7天签到完成的奖励", true);
		VideoInfo.SetVideoPoint(9);
		// With no video key held yet, a getValue request is sent in place of the video count
		// check.
		if (string.IsNullOrEmpty(VideoInfo.key))
		{
			AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue, "", true);
		}
		else
		{
			TanCuanPanel.tanCuanScript.RequestGetCheckVideoCount();
		}
	}

	/// <summary>
	/// Returns true once the current time is later than the last ad end time plus the cooldown. The
	/// timestamp and show_etime_point are compared as milliseconds, and the cooldown is multiplied
	/// by 1000, so it is taken in seconds.
	/// </summary>
	public bool CheckCD()
	{
		long guangGaoCD = GlobalOperate.instance.SetGuangGaoCD();
		if (true)
		{
			// GetTimeStampLong returns a string, and long.Parse throws if it is not a whole
			// number.
			long time_s = long.Parse(GlobalOperate.GetTimeStampLong());
			long cd = (time_s) - (VideoInfo.show_etime_point + guangGaoCD * 1000);
			if (cd > 0)
			{
				return true;
			}
			else
			{
				// Example: now 1000000, end point 995000, cooldown 10 gives cd = 1000000 − 1005000
				// = −5000, so the toast says 5 seconds. A remaining gap under one second, or cd
				// exactly 0, truncates to 0 and is shown as 1.
				int i = (int)(cd / 1000.0f);
				i = Mathf.Abs(i);
				if (i == 0)
				{
					i = 1;
				}
				ToastManager.Instance.ShowToast("广告冷却中，请" + i.ToString() + "秒后尝试");
				return false;
			}
		}
	}

	private void LingQuOnClick2(GameObject go)
	{
		if (!GlobalOperate.SetIsCanBtn())
		{
			return;
		}
		if (!CheckCD())
		{
			return;
		}
		AndroidUnity.au.RequestServer("uploadLog", "", "log=前端点击了领取3天幸运转盘奖励", true);
		VideoInfo.SetVideoPoint(8);
		if (string.IsNullOrEmpty(VideoInfo.key))
		{
			AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue, "", true);
		}
		else
		{
			TanCuanPanel.tanCuanScript.RequestGetCheckVideoCount();
		}
	}

	private void LingQuOnClick1(GameObject go)
	{
		if (!GlobalOperate.SetIsCanBtn())
		{
			return;
		}
		if (!CheckCD())
		{
			return;
		}
		AndroidUnity.au.RequestServer("uploadLog", "", "log=前端点击了20汽泡完成的奖励", true);
		VideoInfo.SetVideoPoint(6);
		if (string.IsNullOrEmpty(VideoInfo.key))
		{
			AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue, "", true);
		}
		else
		{
            TanCuanPanel.tanCuanScript.RequestGetCheckVideoCount();
        }
	}

	/// <summary>
	/// Each QianWang button hides this panel and opens a main panel feature, passing null as the
	/// clicked object. Row 3 opens opBtnOnClick1, row 2 opens opBtnOnClick3 and row 1 opens
	/// QiPaoHongBaoOnClick.
	/// </summary>
	private void QianWangOnClick3(GameObject go)
	{
		gameObject.SetActive(false);
		UIMainPanel.instance.opBtnOnClick1(null);
	}

	private void QianWangOnClick2(GameObject go)
	{
		gameObject.SetActive(false);
		UIMainPanel.instance.opBtnOnClick3(null);
	}

	private void QianWangOnClick1(GameObject go)
	{
		gameObject.SetActive(false);
		UIMainPanel.instance.QiPaoHongBaoOnClick(null);
	}

	/// <summary>
	/// The rows are redrawn every time the panel is shown, because progress depends on the current
	/// network date and the stored counts. The reply handlers registered here are removed in
	/// OnDisable, so replies are handled only while the panel is enabled.
	/// </summary>
	void OnEnable()
	{
		GetQiPao();
		GetXingYun();
		GetQianDaodata();
		GlobalOperate.SetUIID(transform.Find("MeiRiTask/PlayerID").GetComponent<UILabel>());
		EventMsgMgr.RegisterEvent(MessageDefine.GiveWeathRedPacketByMeiRiQianDao, QianDaoCallBack);
		EventMsgMgr.RegisterEvent(MessageDefine.GiveWeathRedPacketByMeiRiXingYun, XingYunCallBack);
		EventMsgMgr.RegisterEvent(MessageDefine.GiveWeathRedPacketByMeiRiQiPao, QiPaoCallBack);

		// The banner is closed here and shown again by CloseBtnOnClick.
		BannerAdMng.CloseBanner();
		GlobalOperate.ShowHideADView(true, true);
		SetShowAdByRate();
	}

	/// <summary>
	/// Random.Range with int bounds yields 1 to 99, and the ad is scheduled only when the draw
	/// exceeds the rate. For example, a rate of 30 shows it on draws 31 to 99. A rate of 0 or a
	/// missing rate always shows it, a rate of 99 or more never does, and a non-numeric value makes
	/// int.Parse throw.
	/// </summary>
	public void SetShowAdByRate()
	{
		string videoInsertRate = GlobalOperate.GetUserData("videoInsertRate");
		if (string.IsNullOrEmpty(videoInsertRate))
		{
			videoInsertRate = "0";
		}
		int rateTmp = int.Parse(videoInsertRate);
		int randomNum = UnityEngine.Random.Range(1, 100);
		Debug.Log("SetShowAdByRate：设定概率为" + videoInsertRate + "实际获取的概率为：" + randomNum);
		if (randomNum > rateTmp)
		{
			StartCoroutine(ShowAd());
		}
	}

	/// <summary>
	/// The delay is videoInsertTime in seconds, defaulting to 1. Deactivating the GameObject during
	/// the wait stops this coroutine, so the ad is skipped if the panel closes first.
	/// </summary>
	IEnumerator ShowAd()
	{
		string time = GlobalOperate.GetUserData("videoInsertTime");
		if (string.IsNullOrEmpty(time))
		{
			time = "1";
		}
		Debug.Log("SetShowAdByRate：rate" + time);
		float delay = float.Parse(time);
		yield return new WaitForSeconds(delay);
		Debug.Log("SetShowAdByRate：rate--->" + time);
		GlobalOperate.ShowChaQuanPing(0);
		Debug.Log("SetShowAdByRate：rate--->" + time);
	}

	/// <summary>
	/// objs[0] carries the reply JSON. An errcode of 0 is success, and int.Parse throws if errcode
	/// is not numeric. Success and failure both clear VideoInfo, set isLoading to 1 and request
	/// getValue again, except on REQUEST_ENTER_ERROR_CODE.
	/// </summary>
	private void QiPaoCallBack(object[] objs)
	{
		String js = objs[0] as string;
		Debug.Log(js);
		Debug.Log("GiveWeathRedPacketCallBack:" + js);
		string errcode = JsonOperation.GetJsonData(js, "errcode");
		Debug.Log(errcode);
		if (int.Parse(errcode) == 0)
		{
			VideoInfo.SetClear();
			Debug.Log("20汽泡签到获取视频红包成功!");
			AndroidUnity.au.RequestServer("uploadLog", "", "log=20汽泡签到获取视频红包成功", true);
			AdFunctionScript adFun = Singeton<AdFunctionScript>.Instance;
			adFun.isLoading = 1;
			AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue, "", true);
			string hongBao = JsonOperation.GetJsonData(js, "hongbao");
			if (string.IsNullOrEmpty(hongBao))
			{
				hongBao = "0";
			}
			string pop_withdrawal = JsonOperation.GetJsonData(js, "pop_withdrawal");
			Debug.Log("获取视频红包成功!" + pop_withdrawal);
			// Any value other than "-1" must parse as a boolean. When it is true and the
			// PlayerPrefs entry named by the channel's user data is empty, that entry is set to
			// "1" and TanCuan6 is shown, so the popup appears once per stored key. A non-boolean
			// value is caught and only logged.
			if (pop_withdrawal != "-1")
			{
				try
				{
					if (bool.Parse(pop_withdrawal) && string.IsNullOrEmpty(PlayerPrefs.GetString(GlobalOperate.GetUserData("id_" + AndroidUnity.au.GetChanl()))))
					{
						PlayerPrefs.SetString(GlobalOperate.GetUserData("id_" + AndroidUnity.au.GetChanl()), "1");
						TanCuanPanel.tanCuanScript.SetTanCuan6();
					}
				}
				catch (Exception)
				{
					Debug.Log("转换出错!" + pop_withdrawal);
				}
			}
			// Index 1 selects the QiPao row. The reward string is then broadcast through
			// SetHongBao, and the user object, when present, is applied again.
			SetRefreshOnCallBack(js, hongBao, 1);
			Debug.Log("获取视频红包成功!" + hongBao);
			JsonData data = JsonOperation.GetJsonDataByKey(js, "user");
			EventMsgMgr.SendEvent(MessageDefine.SetHongBao, hongBao);
			if (data != null)
			{
				GlobalOperate.SetUserInfo(data);
				GlobalOperate.SetMainUIRefresh();
			}
		}
		else
		{
			// This code hands the reply to MonitorRequest and returns early, leaving VideoInfo and
			// isLoading untouched.
			if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
			{
				AndroidUnity.au.MonitorRequest(js, GlobalOperate.serverName);
				return;
			}
			VideoInfo.SetClear();
			AdFunctionScript adFun = Singeton<AdFunctionScript>.Instance;
			adFun.isLoading = 1;
			AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue, "", true);
			SetMessageError(js);
		}
	}

	/// <summary>
	/// This follows the same steps as QiPaoCallBack, but for the XingYun reply, and refreshes row
	/// index 2.
	/// </summary>
	private void XingYunCallBack(object[] objs)
	{
		String js = objs[0] as string;
		Debug.Log(js);
		Debug.Log("GiveWeathRedPacketCallBack:" + js);
		string errcode = JsonOperation.GetJsonData(js, "errcode");
		Debug.Log(errcode);
		if (int.Parse(errcode) == 0)
		{
			VideoInfo.SetClear();
			Debug.Log("3天幸运转盘获取视频红包成功!");
			AndroidUnity.au.RequestServer("uploadLog", "", "log=3天幸运转盘获取视频红包成功", true);
			AdFunctionScript adFun = Singeton<AdFunctionScript>.Instance;
			adFun.isLoading = 1;
			AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue, "", true);
			string hongBao = JsonOperation.GetJsonData(js, "hongbao");
			if (string.IsNullOrEmpty(hongBao))
			{
				hongBao = "0";
			}
			string pop_withdrawal = JsonOperation.GetJsonData(js, "pop_withdrawal");
			Debug.Log("获取视频红包成功!" + pop_withdrawal);
			if (pop_withdrawal != "-1")
			{
				try
				{
					if (bool.Parse(pop_withdrawal) && string.IsNullOrEmpty(PlayerPrefs.GetString(GlobalOperate.GetUserData("id_" + AndroidUnity.au.GetChanl()))))
					{
						PlayerPrefs.SetString(GlobalOperate.GetUserData("id_" + AndroidUnity.au.GetChanl()), "1");
						TanCuanPanel.tanCuanScript.SetTanCuan6();
					}
				}
				catch (Exception)
				{
					Debug.Log("转换出错!" + pop_withdrawal);
				}
			}
			SetRefreshOnCallBack(js, hongBao, 2);
			Debug.Log("获取视频红包成功!" + hongBao);
			JsonData data = JsonOperation.GetJsonDataByKey(js, "user");
			EventMsgMgr.SendEvent(MessageDefine.SetHongBao, hongBao);
			if (data != null)
			{
				GlobalOperate.SetUserInfo(data);
				GlobalOperate.SetMainUIRefresh();
			}
		}
		else
		{
			if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
			{
				AndroidUnity.au.MonitorRequest(js, GlobalOperate.serverName);
				return;
			}
			VideoInfo.SetClear();
			AdFunctionScript adFun = Singeton<AdFunctionScript>.Instance;
			adFun.isLoading = 1;
			AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue, "", true);
			SetMessageError(js);
		}
	}

	/// <summary>
	/// Sets the reward label to "+" and the amount, then shows panel3 and applies the user object.
	/// The date string is built from the year, zero-padded month and day, then parsed back as
	/// midnight of that day, so the key suffix matches the yyyyMMdd form the Get* methods read.
	/// </summary>
	public void SetRefreshOnCallBack(string js, string hongBao, int index)
	{
		panel3.transform.Find("Label").GetComponent<UILabel>().text = "+" + hongBao;
		GlobalOperate.SetUIID(panel3.transform.Find("PlayerID").GetComponent<UILabel>());
		panel3.gameObject.SetActive(true);
		JsonData data = JsonOperation.GetJsonDataByKey(js, "user");
		if (data != null)
		{
			GlobalOperate.SetUserInfo(data);
			GlobalOperate.SetMainUIRefresh();
		}
		DateTime dt = QianDaoPanel.GetNetDateTime();
		var date = dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0');
		Debug.Log(date);
		var today = DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.CurrentCulture);
		if (index == 1)
		{
			// The flag must be written before LingQuDeleteQiPao runs, because that method deletes
			// the counter only when today's flag is above zero. GetQiPao then reads the flag and
			// shows YiLingQu.
			PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_QiPao_" + today.ToString("yyyyMMdd") + "_QiPaoLingJiang", 1);
			LingQuDeleteQiPao();
			GetQiPao();
		}
		else if (index == 2)
		{
			PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_XingYun_" + today.ToString("yyyyMMdd") + "_XingYunLingJiang", 1);
			XingYunPanel.LingQuDeleteXingYun();
			GetXingYun();
		}
		else if (index == 3)
		{
			PlayerPrefs.SetInt(GlobalOperate.GetUserData("id") + "_QianDao_" + today.ToString("yyyyMMdd") + "_QianDaoLingJiang", 1);
			QianDaoPanel.LingQuDeleteQianDao();
			GetQianDaodata();
		}
	}

	/// <summary>
	/// This follows the same steps as QiPaoCallBack, but for the QianDao reply, and refreshes row
	/// index 3.
	/// </summary>
	private void QianDaoCallBack(object[] objs)
	{
		String js = objs[0] as string;
		Debug.Log(js);
		Debug.Log("GiveWeathRedPacketCallBack:" + js);
		string errcode = JsonOperation.GetJsonData(js, "errcode");
		Debug.Log(errcode);
		if (int.Parse(errcode) == 0)
		{
			VideoInfo.SetClear();
			Debug.Log("7天签到获取视频红包成功!");
			AndroidUnity.au.RequestServer("uploadLog", "", "log=7天签到获取视频红包成功", true);
			AdFunctionScript adFun = Singeton<AdFunctionScript>.Instance;
			adFun.isLoading = 1;
			AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue, "", true);
			string hongBao = JsonOperation.GetJsonData(js, "hongbao");
			if (string.IsNullOrEmpty(hongBao))
			{
				hongBao = "0";
			}
			string pop_withdrawal = JsonOperation.GetJsonData(js, "pop_withdrawal");
			Debug.Log("获取视频红包成功!" + pop_withdrawal);
			if (pop_withdrawal != "-1")
			{
				try
				{
					if (bool.Parse(pop_withdrawal) && string.IsNullOrEmpty(PlayerPrefs.GetString(GlobalOperate.GetUserData("id_" + AndroidUnity.au.GetChanl()))))
					{
						PlayerPrefs.SetString(GlobalOperate.GetUserData("id_" + AndroidUnity.au.GetChanl()), "1");
						TanCuanPanel.tanCuanScript.SetTanCuan6();
					}
				}
				catch (Exception)
				{
					Debug.Log("转换出错!" + pop_withdrawal);
				}
			}
			SetRefreshOnCallBack(js, hongBao, 3);
			Debug.Log("获取视频红包成功!" + hongBao);
			JsonData data = JsonOperation.GetJsonDataByKey(js, "user");
			EventMsgMgr.SendEvent(MessageDefine.SetHongBao, hongBao);
			if (data != null)
			{
				GlobalOperate.SetUserInfo(data);
				GlobalOperate.SetMainUIRefresh();
			}
		}
		else
		{
			if (int.Parse(errcode) == (int)AndroidUnity.RequestPageStatus.REQUEST_ENTER_ERROR_CODE)
			{
				AndroidUnity.au.MonitorRequest(js, GlobalOperate.serverName);
				return;
			}
			VideoInfo.SetClear();
			AdFunctionScript adFun = Singeton<AdFunctionScript>.Instance;
			adFun.isLoading = 1;
			AndroidUnity.au.RequestServer("getValue", MessageDefine.GetValue, "", true);
			SetMessageError(js);
		}
	}

	/// <summary>
	/// The same method groups must be passed as in OnEnable for the handlers to be removed.
	/// </summary>
	void OnDisable()
	{
		EventMsgMgr.RemoveEvent(MessageDefine.GiveWeathRedPacketByMeiRiQianDao, QianDaoCallBack);
		EventMsgMgr.RemoveEvent(MessageDefine.GiveWeathRedPacketByMeiRiXingYun, XingYunCallBack);
		EventMsgMgr.RemoveEvent(MessageDefine.GiveWeathRedPacketByMeiRiQiPao, QiPaoCallBack);
	}

	/// <summary>
	/// A time other than "-1" is stored under guanggao_jiange_cd_t and passed to the ban_video
	/// popup; int.Parse throws if it is not numeric. When popup is "-1", or its value is not one
	/// SetTanCuanByError handles, a non-empty errmsg is shown as a toast instead.
	/// </summary>
	public void SetMessageError(string js)
	{
		Debug.Log("SetMessageError处理前:" + js);
		int t = 0;
		string time = JsonOperation.GetJsonData(js, "time");
		if (time != "-1")
		{
			GlobalOperate.SetUserData("guanggao_jiange_cd_t", time);
			t = int.Parse(time);
		}
		string errmsg = JsonOperation.GetJsonData(js, "errmsg");
		string popup = JsonOperation.GetJsonData(js, "popup");
		if (popup == "-1")
		{
			if (!string.IsNullOrEmpty(errmsg))
			{
				ToastManager.Instance.ShowToast(errmsg);
			}
		}
		else
		{
			if (!SetTanCuanByError(popup,t))
			{
				if (!string.IsNullOrEmpty(errmsg))
				{
					ToastManager.Instance.ShowToast(errmsg);
				}
			}
		}
		Debug.Log("SetMessageError处理后:" + popup);
	}
	/// <summary>
	/// Returns true only for skip_video, ban_video and warning_video, each opening one
	/// ThreeLevelPanel view. The value t is used only by ban_video, and any other string returns
	/// false.
	/// </summary>
	public bool SetTanCuanByError(string popup,int t=0)
	{
		if (popup == "skip_video")
		{
			//跳过视频
			ThreeLevelPanel.instance.ShowPanel2();
			return true;
		}
		if (popup == "ban_video")
		{
			//出第一级弹窗广告
			ThreeLevelPanel.instance.ShowPanel1(t);
			return true;
		}
		if (popup == "warning_video")
		{
			//出预警弹窗
			ThreeLevelPanel.instance.ShowPanel3();

			return true;
		}
		return false;
	}

	/// <summary>
	/// The QiPao counter key carries no date, unlike the claim flag, so it is deleted only after
	/// today's flag is set, and the next count starts from zero.
	/// </summary>
	public void LingQuDeleteQiPao()
	{
		DateTime dt = QianDaoPanel.GetNetDateTime();
		var date = dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0');
		Debug.Log(date);
		var today = DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.CurrentCulture);
		int lingJiang = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QiPao_" + today.ToString("yyyyMMdd") + "_QiPaoLingJiang");
		if (lingJiang > 0)
		{
			PlayerPrefs.DeleteKey(GlobalOperate.GetUserData("id") + "_QiPao");
		}
	}
	/// <summary>
	/// Before claiming, progress is count / 20. For example, a count of 12 gives a slider of 0.6, a
	/// label of "12/20" and the QianWang button. Once claimed, the row shows 20 of 20 with the
	/// finished label and YiLingQu.
	/// </summary>
	public void GetQiPao()
	{
		DateTime dt = QianDaoPanel.GetNetDateTime();
		var date = dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0');
		Debug.Log(date);
		var today = DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.CurrentCulture);
		int lingJiang = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QiPao_" + today.ToString("yyyyMMdd") + "_QiPaoLingJiang");
		int index = 0;
		if (lingJiang == 0)
		{
			int count = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QiPao");
			index = count;
			slider1.value = count / 20.0f;
			item1.transform.Find("Label3").GetComponent<UILabel>().text = index.ToString() + "/20";
		}
		else
		{
			index = 20;
			slider1.value = 1;
			item1.transform.Find("Label3").GetComponent<UILabel>().text = "已完成";
		}
		// The shown code only ever writes the flag as 1, so "== 1" here and "> 0" in
		// LingQuDeleteQiPao agree.
		if (lingJiang == 1)
		{
			lingQuBtn1.gameObject.SetActive(false);
			qiWangBtn1.gameObject.SetActive(false);
			yiLingQuBtn1.gameObject.SetActive(true);
		}
		else
		{
			if (index == 20)
			{
				lingQuBtn1.gameObject.SetActive(true);
				qiWangBtn1.gameObject.SetActive(false);
				yiLingQuBtn1.gameObject.SetActive(false);
			}
			else
			{
				lingQuBtn1.gameObject.SetActive(false);
				qiWangBtn1.gameObject.SetActive(true);
				yiLingQuBtn1.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Counts consecutive days with a nonzero XingYun entry, starting at today and going back at
	/// most three days, and stops at the first gap. For example, entries for today and yesterday
	/// but not the day before give index 2, a slider of 0.667 and "2/3". A missing entry for today
	/// gives 0 whatever earlier days hold.
	/// </summary>
	public void GetXingYun()
	{
		DateTime dt = QianDaoPanel.GetNetDateTime();
		var date = dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0');
		Debug.Log(date);
		var today = DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.CurrentCulture);
		int lingJiang = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_XingYun_" + today.ToString("yyyyMMdd") + "_XingYunLingJiang");

		int index = 0;
		if (lingJiang == 0)
		{

			for (int i = 0; i >= -2; i--)
			{
				int count = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_XingYun_" + today.AddDays(i).ToString("yyyyMMdd"));
				if (count == 0)
				{
					break;
				}
				index++;
			}

			slider2.value = index / 3.0f;
			item2.transform.Find("Label3").GetComponent<UILabel>().text = index.ToString() + "/3";
		}
		else
		{
			index = 3;
			slider2.value = 1;
			item2.transform.Find("Label3").GetComponent<UILabel>().text = "已完成";
		}
		if (lingJiang == 1)
		{
			lingQuBtn2.gameObject.SetActive(false);
			qiWangBtn2.gameObject.SetActive(false);
			yiLingQuBtn2.gameObject.SetActive(true);
		}
		else
		{
			if (index == 3)
			{
				lingQuBtn2.gameObject.SetActive(true);
				qiWangBtn2.gameObject.SetActive(false);
				yiLingQuBtn2.gameObject.SetActive(false);
			}
			else
			{
				lingQuBtn2.gameObject.SetActive(false);
				qiWangBtn2.gameObject.SetActive(true);
				yiLingQuBtn2.gameObject.SetActive(false);
			}
		}
	}

    public void GetQianDaodata()
    {
        DateTime dt = QianDaoPanel.GetNetDateTime();
        var date = dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0');
        Debug.Log(date);
        var today = DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.CurrentCulture);
        int lingJiang = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QianDao_" + today.ToString("yyyyMMdd") + "_QianDaoLingJiang");

        int index = 0;
        if (lingJiang == 0)
        {

            // This uses the same backward streak as GetXingYun, over today and the six days
            // before, so only an unbroken seven-day run reaches 7 and shows the claim button.
            for (int i = 0; i >= -6; i--)
            {
                int count = PlayerPrefs.GetInt(GlobalOperate.GetUserData("id") + "_QianDao_" + today.AddDays(i).ToString("yyyyMMdd"));
                if (count == 0)
                {
                    break;
                }
                index++;
            }

            slider3.value = index / 7.0f;
            item3.transform.Find("Label3").GetComponent<UILabel>().text = index.ToString() + "/7";
        }
        else
        {
            index = 7;
            slider3.value = 1;
            item3.transform.Find("Label3").GetComponent<UILabel>().text = "已完成";
        }
        if (lingJiang == 1)
        {
            lingQuBtn3.gameObject.SetActive(false);
            qiWangBtn3.gameObject.SetActive(false);
            yiLingQuBtn3.gameObject.SetActive(true);
        }
        else
        {
            if (index == 7)
            {
                lingQuBtn3.gameObject.SetActive(true);
                qiWangBtn3.gameObject.SetActive(false);
                yiLingQuBtn3.gameObject.SetActive(false);
            }
            else
            {
                lingQuBtn3.gameObject.SetActive(false);
                qiWangBtn3.gameObject.SetActive(true);
                yiLingQuBtn3.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Undoes the ad changes made in OnEnable, unlike the QianWang handlers, which hide the panel
    /// without restoring the banner.
    /// </summary>
    private void CloseBtnOnClick(GameObject go)
	{
		gameObject.SetActive(false);
		GlobalOperate.ShowHideADView(false, true);
		BannerAdMng.ShowBanner();
	}


	void Start()
	{

	}


	void Update()
	{

	}
}
