using System.Collections;
using EldaTor;

/// <summary>
/// The background screen; with the params [OpeningStory, id] it plays that story and then hands on to the tutorial.
/// </summary>
public class ProcBackGround : ProcBase
{
	public override void InitSetting()
	{
		Main.Instance.backgroundMgr.ShowByProcID();
	}

	public override void Show()
	{
		if (parList != null && parList.Count > 1 && (eProcID)parList[0] == eProcID.OpeningStory)
		{
			int storyID = (int)parList[1];
			parList = null;
			MainBaseBehaviour.procMgr.ShowDialog(storyID, OnStoryEnd);
		}
	}

	void OnStoryEnd()
	{
		PlayerData.instance.educationMgr.CheckNeedEducation();
	}
}
