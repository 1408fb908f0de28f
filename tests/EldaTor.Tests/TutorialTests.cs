using System.Threading;
using EldaTor;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static void CloseDialog()
	{
		ProcMgr procMgr = MainBaseBehaviour.procMgr;
		Host.Run(() => !procMgr.IsLockInput() && GameObject.Find("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_Dialog(Clone)") != null);
		Thread.Sleep(250);
		GameObject.Find("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_Dialog(Clone)/FullScreenReceiver").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	[Fact]
	public void NewPlayerRunsTheStartAndTheFirstFightUpToTheMainPage()
	{
		Host.StartGame();
		ProcMgr procMgr = MainBaseBehaviour.procMgr;
		EducationManager edu = PlayerData.instance.educationMgr;
		PlayerData.instance.beginnerGuideStatus = 0;
		PlayerData.instance.characterOption = 0;
		Host.Server.beginnerGuideStatus = 0;
		procMgr.switchToProc(eProcID.None);
		Host.Run(() => procMgr.curProcID == eProcID.None);
		NetRequest.instance.requestCardInfo();
		Host.Run(() => procMgr.curProcID == eProcID.GachaPage && edu.NowHasEducation && edu.NowMainStep == 1);
		Assert.Equal(0, PlayerData.instance.pcMgr.GetPCCount());
		Assert.Equal("0", PlayerPrefs.GetString("_sort/checklist"));
		Assert.Equal("a2d_ms0002", AudioMgr.Instance.musicName);

		// What the gacha page hands the tutorial: the character choice and the team name.
		edu.countFlag = 0;
		edu.TeamName = "team";
		edu.CheckNeedEducation();
		Assert.Equal(eProcID.BackGround, procMgr.curProcID);
		Host.Run(() => GameObject.Find("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_Dialog(Clone)") != null);
		Assert.Equal(DesignTableMgr.Instance.GetDialogData(1001).text, GameObject.Find("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_Dialog(Clone)/Label_Text").GetComponent<UILabel>().text);
		CloseDialog();
		Host.Run(() => Host.Server.beginnerGuideStatus == 1 && edu.NowMainStep == 2 && edu.OrderStep == 1);
		Assert.Equal(1, Host.Server.characterOption);
		Assert.NotNull(PlayerData.instance.pcMgr.GetPC(3));
		Assert.Equal(26u, PlayerData.instance.pcMgr.GetPC(3).CardID);

		CloseDialog();
		Assert.True(Main.Instance.fightMgr.isFighting);
		Assert.Equal(1, Main.Instance.fightMgr.educationFightID);
		Assert.Equal(string.Empty, AudioMgr.Instance.musicName);
		Host.Run(() => !Main.Instance.fightMgr.isFighting && procMgr.curProcID == eProcID.BackGround);
		CloseDialog();
		Host.Run(() => Host.Server.beginnerGuideStatus == 2 && procMgr.curProcID == eProcID.MainPage);
		Assert.Equal(3, edu.NowMainStep);
		Assert.Equal(2, PlayerData.instance.deckMgr.GetDecks()[0, 2]);
		Assert.True(procMgr.mainWnd.visible);
	}

	[Fact]
	public void LockProcessFreesInputAfterTwoSeconds()
	{
		Host.StartGame();
		ProcMgr procMgr = MainBaseBehaviour.procMgr;
		for (int i = 0; i < 110; ++i)
			PlayerLoop.Step(0.02f);
		Main.Instance.StartCoroutine(PlayerData.instance.educationMgr.LockProcess());
		PlayerLoop.Step(0.02f);
		Assert.True(procMgr.IsLockInput());
		for (int i = 0; i < 90; ++i)
			PlayerLoop.Step(0.02f);
		Assert.True(procMgr.IsLockInput());
		Host.Run(() => !procMgr.IsLockInput());
	}
}
