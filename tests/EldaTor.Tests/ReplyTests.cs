/*
 * Drives the game's server-reply handling end to end. Each test starts the game with Settle and
 * feeds a server-shaped JSON object straight into NetReplyCollect.OnNetReply through Send. It then
 * checks either the notifications raised on that command's reply subject or the title and text
 * left in the message box. Send records each notification as "kind:args" and keeps the last
 * argument list in the static _lastArgs, which tests cast to the cards, JSON or numbers the
 * handler passed. Card and Expected build matching input and output from one base number, so card
 * parsing is checked field by field. Tests that change player, card or server state put it back in
 * finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EldaTor;
using LitJson;
using UnityEngine;
using Xunit;

public class ReplyTests
{
	/// <summary>
	/// Scene path of the cloned message box panel under the centre anchor; both Shown and the Btn1
	/// click rely on it.
	/// </summary>
	const string BoxPath = "_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_MsgBox(Clone)";
	/// <summary>
	/// JSON field names of one card, in the same order Describe lists the PC members, so index 8 is
	/// isLock and index 9 is isInUse for CardValues.
	/// </summary>
	static readonly string[] CardKeys = { "uid", "cardId", "originalRarity", "nowRarity", "level", "exp", "hp", "attack", "isLock", "isInUse", "extraHp", "extraAt", "skill2Id", "skill2Level", "weaponId", "armorId", "accessoryId" };
	/// <summary>
	/// Arguments of the latest notification seen by any Send call; they outlive the detached
	/// handler, so assertions read them after Send returns.
	/// </summary>
	static ArrayList _lastArgs;

	// Starts the game and lets its start flow (login, card info, tutorial input lock) finish, with the box loaded.
	static void Settle()
	{
		Host.StartGame();
		// Both conditions are needed before a test may raise boxes or click: the tutorial must
		// have a main step and input must be unlocked; the loop steps 0.02 at a time with a limit
		// of 3000.
		PlayerLoop.RunUntil(() => PlayerData.instance.educationMgr.NowMainStep > 0 && !MainBaseBehaviour.procMgr.IsLockInput(), 0.02f, 3000);
		// Box and Shown find the panel in the scene, so its prefab must have finished loading
		// first.
		Host.Run(() => MainBaseBehaviour.procMgr.msgBoxWnd.createstate == (int)createstat.LOADEND);
		Assert.False(MainBaseBehaviour.procMgr.IsLockInput());
	}

	// Hands the reply in as the server's JSON; returns "kind:args" of each notification, while `then` also ran.
	static List<string> Send(eNetCmd cmd, string fields, Action<List<string>> then = null)
	{
		List<string> got = new List<string>();
		// Attaches to the per-command subject before the reply is fed in, so notifications raised
		// synchronously inside OnNetReply are caught.
		UjSubject subject = NetReplyCollect.GetReplySubject(cmd).observer;
		UjSubject.ObserverHandler handler = (s, kind, args) =>
		{
			_lastArgs = args;
			// The kind is written as its integer and null arguments as the word null, so a handler
			// passing one null argument gives "N:null".
			got.Add((int)kind + ":" + string.Join(",", args.Cast<object>().Select(a => a ?? "null")));
		};
		subject.Attach(handler);
		try
		{
			// Clears any box from an earlier step so Shown only sees a box raised by this reply.
			MainBaseBehaviour.procMgr.msgBoxWnd.Hide();
			// Wraps the fields in one object led by replyID, the command's integer value; status 7
			// becomes {"replyID":N,"status":7}.
			NetReplyCollect.OnNetReply(JsonMapper.ToObject("{\"replyID\":" + (int)cmd + "," + fields + "}"));
			// then runs while the handler is still attached, so a caller can click through a box
			// the reply raised and see the notification arrive only afterwards.
			if (then != null)
				then(got);
		}
		finally
		{
			// Detaching in finally stops a failed assertion in then from leaving a handler that
			// would record later replies.
			subject.Detach(handler);
		}
		return got;
	}

	// Title and text of the message box, which must be showing.
	static string[] Shown()
	{
		Assert.True(MainBaseBehaviour.procMgr.msgBoxWnd.visible);
		Transform panel = GameObject.Find(BoxPath).transform;
		return new[] { panel.Find("Label_Title").GetComponent<UILabel>().text, panel.Find("Label_Text").GetComponent<UILabel>().text };
	}

	/// <summary>
	/// A failure reply must raise no notification; the box's title and text are returned for
	/// comparison.
	/// </summary>
	static string[] Box(eNetCmd cmd, string fields)
	{
		Assert.Empty(Send(cmd, fields));
		return Shown();
	}

	/// <summary>
	/// Gives consecutive integers from b for all 17 fields, then replaces the two flags by the
	/// parity of b's tens digit: b = 10 gives 10..26 with isLock 1 and isInUse 0, b = 20 gives
	/// isLock 0 and isInUse 1. The uid equals b, which is how the card-info test finds cards 10 and
	/// 20.
	/// </summary>
	static int[] CardValues(int b)
	{
		int[] v = Enumerable.Range(b, CardKeys.Length).ToArray();
		v[8] = b / 10 % 2;
		v[9] = 1 - v[8];
		return v;
	}

	/// <summary>
	/// Writes the values as a JSON object keyed by CardKeys, with the flags as 0 or 1 rather than
	/// booleans.
	/// </summary>
	static string Card(int b)
	{
		int[] v = CardValues(b);
		return "{" + string.Join(",", CardKeys.Select((k, i) => "\"" + k + "\":" + v[i])) + "}";
	}

	static string Expected(int b)
	{
		return string.Join(",", CardValues(b));
	}

	/// <summary>
	/// Flattens a PC in CardKeys order with booleans as 1 or 0, so it equals Expected(b) only if
	/// every JSON field landed in the right member.
	/// </summary>
	static string Describe(PC p)
	{
		return string.Join(",", p.UID, p.CardID, p.originalRare, p.nowRare, p.level, p.exp, p.hp, p.attack, p.isLock ? 1 : 0, p.isInUse ? 1 : 0,
			p.extraHp, p.extraAttack, p.skill02, p.skillLevel02, p.weapon, p.armor, p.accessory);
	}

	/// <summary>
	/// The same success, gold-shortage and unknown-code checks run for each card command; only the
	/// shortage status and the success payload differ.
	/// </summary>
	[Fact]
	public void CardOperationsNotifyOnSuccessAndShowGoldShortageOrTheCode()
	{
		Settle();
		var cases = new (eNetCmd cmd, int goldStatus, string success, string payload)[]
		{
			(eNetCmd.NC_CARD_UPGRADE_REPLY, 309004, "", "111:null"),
			(eNetCmd.NC_CARD_EVOLVE_REPLY, 311007, "", "112:null"),
			(eNetCmd.NC_CARD_SKILL_LEARN_REPLY, 340006, "", "128:null"),
			(eNetCmd.NC_CARD_SKILL_UPGRADE_REPLY, 348006, ",\"success\":1", "134:1"),
			(eNetCmd.NC_CARD_POTENTIAL_UPGRADE_REPLY, 380004, ",\"isBigSuccess\":true", "165:True"),
		};
		foreach (var c in cases)
		{
			// The optional success field follows status; for example ,"success":1 becomes the
			// notification argument 1.
			Assert.Equal(new[] { c.payload }, Send(c.cmd, "\"status\":0" + c.success));
			Assert.Equal(new[] { DefConst.DefString.Error, DefConst.DefString.GoldNotEnough }, Box(c.cmd, "\"status\":" + c.goldStatus));
			// Any status without its own text shows ErrorCode followed by the number, here
			// ErrorCode + "7".
			Assert.Equal(new[] { DefConst.DefString.Error, DefConst.DefString.ErrorCode + 7 }, Box(c.cmd, "\"status\":7"));
		}

		// A skill upgrade with status 0 but success 0 first shows a box with an empty title; got
		// is still empty inside then, and the "134:0" notification only appears after Btn1 is
		// clicked.
		Assert.Equal(new[] { "134:0" }, Send(eNetCmd.NC_CARD_SKILL_UPGRADE_REPLY, "\"status\":0,\"success\":0", got =>
		{
			Assert.Equal(new[] { string.Empty, DefConst.DefString.defaultStr0602 }, Shown());
			Assert.Empty(got);
			Thread.Sleep(250);
			GameObject.Find(BoxPath + "/Btn1").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			Assert.False(MainBaseBehaviour.procMgr.msgBoxWnd.visible);
		}));
	}

	/// <summary>
	/// Successful purchases notify with their count fields in reply order; card packages are
	/// checked through the objects left in _lastArgs.
	/// </summary>
	[Fact]
	public void PurchasesPassTheirPayloadsInOrderAndMapEachFailure()
	{
		Settle();
		Assert.Equal(new[] { "123:null" }, Send(eNetCmd.NC_BUY_ENERGY_REPLY, "\"status\":0"));
		Assert.Equal(new[] { "164:null" }, Send(eNetCmd.NC_BUY_GOLD_REPLY, "\"status\":0"));
		Assert.Equal(new[] { "126:30,2,3" }, Send(eNetCmd.NC_BUY_FRIEND_LIMIT_REPLY, "\"status\":0,\"limit\":30,\"countByBean\":2,\"countByGem\":3"));
		Assert.Equal(new[] { "127:40,5,6" }, Send(eNetCmd.NC_BUY_EQUIPMENT_LIMIT_REPLY, "\"status\":0,\"limit\":40,\"countByBean\":5,\"countByGem\":6"));

		// cardList keys arrive out of order, "1" before "0", and the next assert shows the list
		// comes back ordered by key: card 10, then card 20.
		Assert.Single(Send(eNetCmd.NC_BUY_CARD_PACKAGE_REPLY, "\"status\":0,\"cardList\":{\"1\":" + Card(20) + ",\"0\":" + Card(10)
			+ "},\"bonusCard\":{\"cardStruct\":" + Card(30) + ",\"expiredTime\":1234}"));
		Assert.Equal(new[] { Expected(10), Expected(20) }, ((List<PC>)_lastArgs[0]).Select(Describe));
		Assert.Equal(Expected(30), Describe((PC)_lastArgs[1]));
		// expiredTime passes through unchanged as the third argument.
		Assert.Equal(1234, _lastArgs[2]);
		// An empty bonusCard object yields a null bonus card and an expiry of 0.
		Assert.Single(Send(eNetCmd.NC_BUY_CARD_PACKAGE_REPLY, "\"status\":0,\"cardList\":{\"0\":" + Card(40) + "},\"bonusCard\":{}"));
		Assert.Equal(new[] { Expected(40) }, ((List<PC>)_lastArgs[0]).Select(Describe));
		Assert.Null(_lastArgs[1]);
		Assert.Equal(0, _lastArgs[2]);

		var failures = new (eNetCmd cmd, int status, string text)[]
		{
			(eNetCmd.NC_BUY_ENERGY_REPLY, 336002, DefConst.DefString.GoldNotEnough),
			(eNetCmd.NC_BUY_GOLD_REPLY, 379001, DefConst.DefString.NoEnoughGem),
			(eNetCmd.NC_BUY_CARD_PACKAGE_REPLY, 337003, DefConst.DefString.defaultStr0557),
			(eNetCmd.NC_BUY_CARD_PACKAGE_REPLY, 337008, DefConst.DefString.GoldNotEnough),
			(eNetCmd.NC_BUY_FRIEND_LIMIT_REPLY, 339002, DefConst.DefString.defaultStr0552),
			(eNetCmd.NC_BUY_FRIEND_LIMIT_REPLY, 339003, DefConst.DefString.GoldNotEnough),
			(eNetCmd.NC_BUY_EQUIPMENT_LIMIT_REPLY, 339002, DefConst.DefString.defaultStr0552),
			(eNetCmd.NC_BUY_EQUIPMENT_LIMIT_REPLY, 339003, DefConst.DefString.GoldNotEnough),
		};
		// Purchase failures show a null title, unlike the card operations, which use
		// DefString.Error.
		foreach (var f in failures)
			Assert.Equal(new[] { null, f.text }, Box(f.cmd, "\"status\":" + f.status));
		// Distinct runs one unknown-code check per command, though several commands appear twice
		// in the failure table.
		foreach (eNetCmd cmd in failures.Select(f => f.cmd).Distinct())
			Assert.Equal(new[] { null, DefConst.DefString.ErrorCode + 7 }, Box(cmd, "\"status\":7"));
	}

	[Fact]
	public void CardInfoReplacesEveryCardAndCompletesTheLogin()
	{
		Settle();
		PCManager cards = PlayerData.instance.pcMgr;
		int guide = PlayerData.instance.beginnerGuideStatus;
		try
		{
			// Guide status 9, the value the tutorial test ends with, and a proc of None make the
			// card-info reply continue the login to the main page, checked at the end.
			PlayerData.instance.beginnerGuideStatus = 9;
			MainBaseBehaviour.procMgr.switchToProc(eProcID.None);
			// A card with uid 999 that the reply does not list shows that the reply replaces the
			// cards rather than merging them.
			cards.AddPC(new PC { UID = 999, CardID = 1 });
			// The "0" object holds cards under arbitrary keys; their uids 10 and 20 come from
			// Card's first value.
			Assert.Single(Send(eNetCmd.NC_CARD_INFO_REPLY, "\"status\":0,\"0\":{\"a\":" + Card(10) + ",\"b\":" + Card(20) + "}"), n => n.StartsWith("103:"));
			// The notification carries the raw JsonData of the reply.
			Assert.True(((JsonData)_lastArgs[0]).ContainsKey("0"));
			Assert.Equal(2, cards.GetPCCount());
			Assert.Null(cards.GetPC(999));
			Assert.Equal(new[] { Expected(10), Expected(20) }, new[] { Describe(cards.GetPC(10)), Describe(cards.GetPC(20)) });
			Assert.Equal(eProcID.MainPage, MainBaseBehaviour.procMgr.getCurProcID());
		}
		finally
		{
			PlayerData.instance.beginnerGuideStatus = guide;
			cards.ClearAllPC();
		}
	}

	/// <summary>
	/// Field "0" picks the stat and "1" its new value: 1 sets gold, 2 ep, 3 epLastUpdate, 4 level
	/// and 5 exp. Every accepted reply broadcasts level, exp, ep, epLastUpdate, gold and bean in
	/// that order, while selector 6 changes none of these and raises no notification.
	/// </summary>
	[Fact]
	public void UpdateDataSetsItsStatAndBroadcastsTheWholeStatus()
	{
		Settle();
		PlayerData p = PlayerData.instance;
		int[] saved = { p.level, p.exp, p.ep, p.epLastUpdate, p.gold, p.bean };
		try
		{
			// Distinct starting values make it plain which field each selector wrote.
			p.level = 3; p.exp = 40; p.ep = 12; p.epLastUpdate = 1000; p.gold = 500; p.bean = 7;
			Assert.Equal(new[] { "170:3,40,12,1000,900,7" }, Send(eNetCmd.NC_UPDATE_DATA_REPLY, "\"0\":1,\"1\":900"));
			Assert.Equal(new[] { "170:3,40,20,1000,900,7" }, Send(eNetCmd.NC_UPDATE_DATA_REPLY, "\"0\":2,\"1\":20"));
			Assert.Equal(new[] { "170:3,40,20,2000,900,7" }, Send(eNetCmd.NC_UPDATE_DATA_REPLY, "\"0\":3,\"1\":2000"));
			Assert.Equal(new[] { "170:5,40,20,2000,900,7" }, Send(eNetCmd.NC_UPDATE_DATA_REPLY, "\"0\":4,\"1\":5"));
			Assert.Equal(new[] { "170:5,66,20,2000,900,7" }, Send(eNetCmd.NC_UPDATE_DATA_REPLY, "\"0\":5,\"1\":66"));
			Assert.Empty(Send(eNetCmd.NC_UPDATE_DATA_REPLY, "\"0\":6,\"1\":1"));
			Assert.Equal(new[] { 5, 66, 20, 2000, 900, 7 }, new[] { p.level, p.exp, p.ep, p.epLastUpdate, p.gold, p.bean });
		}
		finally
		{
			p.level = saved[0]; p.exp = saved[1]; p.ep = saved[2]; p.epLastUpdate = saved[3]; p.gold = saved[4]; p.bean = saved[5];
		}
	}

	/// <summary>
	/// countdown sets the next request time that many seconds from now; afterToday 1 adds one to
	/// the daily-login progress and afterToday 0 leaves it.
	/// </summary>
	[Fact]
	public void DailyRecordSchedulesTheNextRequestAndCountsOnlyANewDay()
	{
		Settle();
		PlayerData p = PlayerData.instance;
		DateTime saved = p.nextUpdateDailyRecordRequestTime;
		int before = p.achievementMgr.GetProgress(DefConst.AchievementType.DAILY_LOGIN);
		try
		{
			Send(eNetCmd.NC_UPDATE_DAILY_RECORD_REPLY, "\"status\":0,\"countdown\":3600,\"afterToday\":0");
			// The range allows up to five seconds between handling the reply and this check.
			Assert.InRange(p.nextUpdateDailyRecordRequestTime, DateTime.Now.AddSeconds(3595), DateTime.Now.AddSeconds(3600));
			Assert.Equal(before, p.achievementMgr.GetProgress(DefConst.AchievementType.DAILY_LOGIN));
			Send(eNetCmd.NC_UPDATE_DAILY_RECORD_REPLY, "\"status\":0,\"countdown\":60,\"afterToday\":1");
			Assert.InRange(p.nextUpdateDailyRecordRequestTime, DateTime.Now.AddSeconds(55), DateTime.Now.AddSeconds(60));
			Assert.Equal(before + 1, p.achievementMgr.GetProgress(DefConst.AchievementType.DAILY_LOGIN));
		}
		finally
		{
			p.nextUpdateDailyRecordRequestTime = saved;
			// Undoes any added progress by passing the negative difference to UpdateAchievement.
			p.achievementMgr.UpdateAchievement(DefConst.AchievementType.DAILY_LOGIN, before - p.achievementMgr.GetProgress(DefConst.AchievementType.DAILY_LOGIN), 0);
		}
	}

	[Fact]
	public void EducationStepErrorsShowTheTableTextsAndTheDeckReplyNotifiesOrShowsTheCode()
	{
		Settle();
		// Maps an OtherStrMessage to its design-table text, which is the text the education-step
		// errors must show.
		Func<OtherStrMessage, string> other = id => DesignTableMgr.Instance.GetOthersStrData((uint)id).stringName;
		Assert.Equal(new[] { null, other(OtherStrMessage.MSG_IN_WARNING_INTERRUPT) }, Box(eNetCmd.NC_UPDATE_EDUCATION_STEP_REPLY, "\"status\":109004"));
		Assert.Equal(new[] { null, other(OtherStrMessage.MSG_ERR_PARAM_ERROR) }, Box(eNetCmd.NC_UPDATE_EDUCATION_STEP_REPLY, "\"status\":109006"));
		// Any other status falls back to the data-error text, not to ErrorCode plus the number.
		Assert.Equal(new[] { null, other(OtherStrMessage.MSG_ERR_DATA_ERROR) }, Box(eNetCmd.NC_UPDATE_EDUCATION_STEP_REPLY, "\"status\":7"));

		// A deck success notifies with argument 0 and leaves the box hidden.
		Assert.Equal(new[] { "169:0" }, Send(eNetCmd.NC_UPDATE_DECK_REPLY, "\"status\":0"));
		Assert.False(MainBaseBehaviour.procMgr.msgBoxWnd.visible);
		Assert.Equal(new[] { null, DefConst.DefString.ErrorCode + 7 }, Box(eNetCmd.NC_UPDATE_DECK_REPLY, "\"status\":7"));

		// A typed team name reaches the server as typed; its reply, with the tutorial set aside, only hides the loading circle.
		EducationManager edu = PlayerData.instance.educationMgr;
		bool hasEducation = edu.NowHasEducation;
		int serverStatus = Host.Server.beginnerGuideStatus;
		string circle = "_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_LoadingCircle(Clone)";
		edu.NowHasEducation = false;
		try
		{
			MainBaseBehaviour.procMgr.ShowLoadingCircle(string.Empty, false);
			// Waits for the circle to exist, so its later disappearance shows the reply hid it.
			Host.Run(() => GameObject.Find(circle) != null);
			NetRequest.instance.requestBeginnerGuildStatus("9", "Neko+Cat R&D #1 100%");
			Host.Run(() => GameObject.Find(circle) == null);
			// Takes the newest recorded request whose query contains k=126.
			string sent = Host.Server.requests.FindLast(r => r.Contains("k=126&"));
			// A scheme and host are prefixed so Uri can parse the recorded path and query.
			// ParseQueryString decodes p, so the +, &, # and % in the name must have been escaped
			// on the way out for the JSON to match.
			Assert.Equal("{\"0\":\"9\",\"1\":\"Neko+Cat R&D #1 100%\"}", System.Web.HttpUtility.ParseQueryString(new Uri("http://h" + sent).Query)["p"]);
		}
		finally
		{
			edu.NowHasEducation = hasEducation;
			Host.Server.beginnerGuideStatus = serverStatus;
		}
	}
}
