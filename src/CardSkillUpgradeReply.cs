using LitJson;
using System;
using System.Collections;
using EldaTor;
using UnityEngine;

/// <summary>
/// Handles the skill upgrade reply. "success" is 0 for a failed attempt and 1 for success.
/// </summary>
public class CardSkillUpgradeReply : NetReplyBase
{
	private int success;

	public CardSkillUpgradeReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		int num = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		if (num != 0)
		{
			string empty = string.Empty;
			if (num == 348006)
			{
				empty = DefConst.DefString.GoldNotEnough;
			}
			else
			{
				empty = DefConst.DefString.ErrorCode + num;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, empty, new string[]
			{
				DefConst.DefString.Confirm
			}, null, null, 0);
		}
		else
		{
			this.success = (int)obj["success"];
			string[] texts = new string[]
			{
				DefConst.DefString.Confirm
			};
			string title = string.Empty;
			string msg = string.Empty;
			// On failure, subscribers are notified only after the player closes the dialog. On
			// success they are notified at once.
			if (this.success == 0)
			{
				title = string.Empty;
				msg = DefConst.DefString.defaultStr0602;
				MainBaseBehaviour.procMgr.ShowMsgBox(title, msg, texts, new ProcMessageBox.CB_messageBoxBtn(this.afterClick), null, 0);
			}
			else if (this.success == 1)
			{
				int id = 134;
				ArrayList arrayList = new ArrayList();
				arrayList.Add(this.success);
				this.SubjectNotify((eSubjectKind)id, arrayList);
			}
			else
			{
				// Any other value only logs and notifies no one, so the interface may wait
				// indefinitely.
				DLog.Error("CardSkillUpgradeReply -> UnKnow Success Type", new object[0]);
			}
		}
	}

	/// <summary>
	/// Button callback. It ignores which button was pressed and forwards the stored success value.
	/// </summary>
	private void afterClick(DefConst.MsgBoxBtnID id)
	{
		int id2 = 134;
		ArrayList arrayList = new ArrayList();
		arrayList.Add(this.success);
		this.SubjectNotify((eSubjectKind)id2, arrayList);
	}
}
