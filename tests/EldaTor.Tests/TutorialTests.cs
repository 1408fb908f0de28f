/*
 * Plays the new-player tutorial from guide status 0 through step nine against the host's server,
 * and checks the input-lock and dialog timing it relies on. Touch waits until input is free and
 * the target exists, then one more second of game time with input still free, and then clicks.
 * CloseDialog adds checks that the dialog shows a speaker and text before touching it.
 * ScreenHandsOn waits for a proc and calls CheckNeedEducation, so the repeat counts in the long
 * test match how often each screen hands control back to the tutorial.
 */
using System.Collections;
using System.Threading;
using EldaTor;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// Scene path prefix of the centre anchor, under which the dialog and tutorial-button panels
	/// are cloned.
	/// </summary>
	const string Center = "_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/";

	static void CloseDialog()
	{
		Host.Run(() => GameObject.Find(Center + "Panel_Dialog(Clone)/FullScreenReceiver") != null);
		Assert.NotEmpty(GameObject.Find(Center + "Panel_Dialog(Clone)/Label_Speaker").GetComponent<UILabel>().text);
		Assert.NotEmpty(GameObject.Find(Center + "Panel_Dialog(Clone)/Label_Text").GetComponent<UILabel>().text);
		Touch(Center + "Panel_Dialog(Clone)/FullScreenReceiver");
	}

	static void Touch(string path)
	{
		Host.Run(() => !MainBaseBehaviour.procMgr.IsLockInput() && GameObject.Find(path) != null);
		// One second of game time from now; a lock raised in between delays the click further,
		// because input must also be free when it ends.
		float readUntil = Time.time + 1;
		Host.Run(() => Time.time >= readUntil && !MainBaseBehaviour.procMgr.IsLockInput());
		Thread.Sleep(250);
		GameObject.Find(path).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	// Stands in for a screen this program has no class for (main page, card menu and list, team, map, shop, the card's
	// material windows), as for the gacha page: only the call it hands the tutorial once shown or touched.
	static void ScreenHandsOn(eProcID shown, int times = 1)
	{
		for (int i = 0; i < times; ++i)
		{
			// Waiting for free input as well as the proc keeps CheckNeedEducation from running
			// during a transition's lock.
			Host.Run(() => MainBaseBehaviour.procMgr.curProcID == shown && !MainBaseBehaviour.procMgr.IsLockInput());
			PlayerData.instance.educationMgr.CheckNeedEducation();
		}
	}

	// Steps 5 and 7: main page, card menu, card list (its choice of the main card opens card 1's screen), material
	// windows, then the bottom bar's highlighted OK touched twice, around a dialog.
	static void CardLesson()
	{
		ScreenHandsOn(eProcID.MainPage);
		CloseDialog();
		ScreenHandsOn(eProcID.MainPage, 2);
		Host.Run(() => !MainBaseBehaviour.procMgr.IsLockInput());
		// The list holds the parameter type and then the PC, the order the card screen reads them
		// in.
		MainBaseBehaviour.procMgr.switchToProc(eProcID.CardInfo, new ArrayList { DefConst.CardInfoParamType.ViewCard, PlayerData.instance.pcMgr.GetPC(1) });
		ScreenHandsOn(eProcID.CardInfo);
		CloseDialog();
		ScreenHandsOn(eProcID.CardInfo, 2);
		Touch(Center + "Panel_EduBtn(Clone)/Btn_Touch");
		CloseDialog();
		Touch(Center + "Panel_EduBtn(Clone)/Btn_Touch");
	}

	[Fact]
	public void NewPlayerRunsStepOneToNine()
	{
		Host.StartGame();
		ProcMgr procMgr = MainBaseBehaviour.procMgr;
		EducationManager edu = PlayerData.instance.educationMgr;
		// Local and server guide status both go back to 0, and switching to None lets the
		// card-info request restart the login as a new player.
		PlayerData.instance.beginnerGuideStatus = 0;
		PlayerData.instance.characterOption = 0;
		Host.Server.beginnerGuideStatus = 0;
		procMgr.switchToProc(eProcID.None);
		Host.Run(() => procMgr.curProcID == eProcID.None);
		NetRequest.instance.requestCardInfo();
		// A new player lands on the gacha page at step 1 with no cards.
		Host.Run(() => procMgr.curProcID == eProcID.GachaPage && edu.NowHasEducation && edu.NowMainStep == 1);
		Assert.Equal(0, PlayerData.instance.pcMgr.GetPCCount());
		Assert.Equal("0", PlayerPrefs.GetString("_sort/checklist"));
		Assert.Equal("a2d_ms0002", AudioMgr.Instance.musicName);

		// What the gacha page hands the tutorial: the second character and the team name.
		edu.characterIndex = 1;
		edu.TeamName = "team";
		edu.CheckNeedEducation();
		// CheckNeedEducation switches synchronously to the background proc before opening the
		// dialog with entry 2001 of the dialog table.
		Assert.Equal(eProcID.BackGround, procMgr.curProcID);
		Host.Run(() => GameObject.Find("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_Dialog(Clone)") != null);
		Assert.Equal(DesignTableMgr.Instance.GetDialogData(2001).text, GameObject.Find("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_Dialog(Clone)/Label_Text").GetComponent<UILabel>().text);
		CloseDialog();
		Host.Run(() => Host.Server.beginnerGuideStatus == 1 && edu.NowMainStep == 2 && edu.OrderStep == 1);
		Assert.Equal(2, Host.Server.characterOption);
		Assert.NotNull(PlayerData.instance.pcMgr.GetPC(3));
		Assert.Equal(112u, PlayerData.instance.pcMgr.GetPC(3).CardID);

		CloseDialog();
		// Closing the second dialog starts tutorial fight 4 and clears the music.
		Assert.True(Main.Instance.fightMgr.isFighting);
		Assert.Equal(4, Main.Instance.fightMgr.educationFightID);
		Assert.Equal(string.Empty, AudioMgr.Instance.musicName);
		Host.Run(() => !Main.Instance.fightMgr.isFighting && procMgr.curProcID == eProcID.BackGround);
		CloseDialog();
		Host.Run(() => Host.Server.beginnerGuideStatus == 2 && procMgr.curProcID == eProcID.MainPage);
		Assert.Equal(3, edu.NowMainStep);
		Assert.Equal(2, PlayerData.instance.deckMgr.GetDecks()[0, 2]);
		Assert.True(procMgr.mainWnd.visible);

		// Step 3: the team.
		ScreenHandsOn(eProcID.MainPage);
		CloseDialog();
		ScreenHandsOn(eProcID.MainPage, 5);
		CloseDialog();
		CloseDialog();
		Host.Run(() => Host.Server.beginnerGuideStatus == 3 && procMgr.curProcID == eProcID.Map);
		Assert.Equal(-1, PlayerData.instance.deckMgr.GetDecks()[3, 5]);

		// Step 4: the second fight, from the map.
		ScreenHandsOn(eProcID.Map, 2);
		Assert.Equal(5, Main.Instance.fightMgr.educationFightID);
		CloseDialog();
		Host.Run(() => Host.Server.beginnerGuideStatus == 4 && procMgr.curProcID == eProcID.MainPage);
		Assert.Equal(3003u, PlayerData.instance.pcMgr.GetPC(4).CardID);

		// Step 5: card 1 levels up twice through the bottom bar's highlighted OK.
		CardLesson();
		// Card 4 is consumed as material, leaving card 1 at level 3.
		Assert.Null(PlayerData.instance.pcMgr.GetPC(4));
		Assert.Equal(3, PlayerData.instance.pcMgr.GetPC(1).level);
		// The dialog panel remains, but its full-screen receiver is inactive at this point.
		Assert.False(GameObject.Find(Center + "Panel_Dialog(Clone)").transform.Find("FullScreenReceiver").gameObject.activeSelf);
		ScreenHandsOn(eProcID.CardInfo);
		CloseDialog();

		// Step 6: the shop.
		Host.Run(() => Host.Server.beginnerGuideStatus == 5 && procMgr.curProcID == eProcID.MainPage);
		ScreenHandsOn(eProcID.MainPage);
		CloseDialog();
		Touch(Center + "Panel_EduBtn(Clone)/Btn_Touch");
		ScreenHandsOn(eProcID.Shop);
		CloseDialog();
		ScreenHandsOn(eProcID.Shop);
		CloseDialog();

		// Step 7: card 1, raised to level 20, evolves twice with its copy.
		Host.Run(() => Host.Server.beginnerGuideStatus == 6 && procMgr.curProcID == eProcID.MainPage);
		Assert.Equal(20, PlayerData.instance.pcMgr.GetPC(1).level);
		// Card 4 is now a copy of card 1 and serves as the evolution material.
		Assert.Equal(PlayerData.instance.pcMgr.GetPC(1).CardID, PlayerData.instance.pcMgr.GetPC(4).CardID);
		CardLesson();
		Assert.Equal(3, PlayerData.instance.pcMgr.GetPC(1).nowRare);
		CloseDialog();
		CloseDialog();

		// Step 8: the third fight.
		Host.Run(() => Host.Server.beginnerGuideStatus == 7 && procMgr.curProcID == eProcID.Map);
		ScreenHandsOn(eProcID.Map, 2);
		Assert.Equal(6, Main.Instance.fightMgr.educationFightID);
		CloseDialog();

		// Step 9: the gacha page hands back the team name and the naming steps.
		Host.Run(() => Host.Server.beginnerGuideStatus == 8);
		CloseDialog();
		Host.Run(() => procMgr.curProcID == eProcID.GachaPage);
		// The naming step shows the gacha page again with the card manager empty.
		Assert.Equal(0, PlayerData.instance.pcMgr.GetPCCount());
		edu.TeamName = "named";
		// OrderStep 2 with a new TeamName is what the gacha page hands back for naming; the name
		// ends up as the player's nickName.
		edu.OrderStep = 2;
		edu.CheckNeedEducation();
		CloseDialog();
		CloseDialog();
		Host.Run(() => !edu.NowHasEducation && procMgr.curProcID == eProcID.MainPage);
		Assert.Equal(9, Host.Server.beginnerGuideStatus);
		Assert.Equal("named", PlayerData.instance.nickName);
		// Deck slot [2,1] holds 3 and [3,5] is still -1, as it was after step 3.
		Assert.Equal((3, -1), (PlayerData.instance.deckMgr.GetDecks()[2, 1], PlayerData.instance.deckMgr.GetDecks()[3, 5]));
		Assert.Equal(1, PlayerData.instance.firstGachaEducation);
		Assert.Equal(1, Main.Instance.fightMgr.fightSpeed);
		Assert.True(procMgr.mainWnd.visible);
		Host.Run(() => !procMgr.IsLockInput());
	}

	/// <summary>
	/// LockProcess keeps input locked for two seconds: it is still locked 91 steps of 0.02 s (1.82
	/// s) after starting, and free once stepping continues.
	/// </summary>
	[Fact]
	public void LockProcessFreesInputAfterTwoSecondsAndADialogClosesAfterItsWaitTime()
	{
		Host.StartGame();
		ProcMgr procMgr = MainBaseBehaviour.procMgr;
		// Steps 2.2 s of frames before the lock starts, so the start flow has moved on first.
		for (int i = 0; i < 110; ++i)
			PlayerLoop.Step(0.02f);
		Main.Instance.StartCoroutine(PlayerData.instance.educationMgr.LockProcess());
		PlayerLoop.Step(0.02f);
		Assert.True(procMgr.IsLockInput());
		for (int i = 0; i < 90; ++i)
			PlayerLoop.Step(0.02f);
		Assert.True(procMgr.IsLockInput());
		Host.Run(() => !procMgr.IsLockInput());

		bool closed = false;
		// With a one-second wait, a click 0.02 s after showing is ignored and closed stays false;
		// CloseDialog waits past the second, and its click runs the callback.
		procMgr.SetDialogWaitTime(1.0f);
		procMgr.ShowDialog(43, () => closed = true);
		PlayerLoop.Step(0.02f);
		GameObject.Find(Center + "Panel_Dialog(Clone)/FullScreenReceiver").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Assert.False(closed);
		CloseDialog();
		Assert.True(closed);
	}
}
