/*
 * Handles the server reply to a card skill upgrade. Errors show a titled error box. On status 0
 * the success field decides the flow. A value of 0 shows defaultStr0602 and publishes
 * ON_CARD_SKILL_UPGRADE_REPLY only after the button is pressed, through afterClick. A value of 1
 * publishes at once, and any other value is only logged.
 */
using LitJson;
using System;
using System.Collections;
using EldaTor;
using UnityEngine;

public class CardSkillUpgradeReply : NetReplyBase
{
	/// <summary>
	/// Kept in a field so afterClick, which runs later from the message box, can still publish the
	/// value.
	/// </summary>
	private int success;

	public CardSkillUpgradeReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		int status = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		if (status != 0)
		{
			string msg = string.Empty;
			// Only 348006 maps to GoldNotEnough; other codes show ErrorCode plus the number.
			if (status == 348006)
			{
				msg = DefConst.DefString.GoldNotEnough;
			}
			else
			{
				msg = DefConst.DefString.ErrorCode + status;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, msg, new string[]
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
			if (this.success == 0)
			{
				title = string.Empty;
				msg = DefConst.DefString.defaultStr0602;
				MainBaseBehaviour.procMgr.ShowMsgBox(title, msg, texts, new ProcMessageBox.CB_messageBoxBtn(this.afterClick), null, 0);
			}
			else if (this.success == 1)
			{
				ArrayList arrayList = new ArrayList();
				arrayList.Add(this.success);
				this.SubjectNotify(eSubjectKind.ON_CARD_SKILL_UPGRADE_REPLY, arrayList);
			}
			else
			{
				DLog.Error("CardSkillUpgradeReply -> UnKnow Success Type", new object[0]);
			}
		}
	}

	/// <summary>
	/// Button callback for the message box. The pressed id is ignored, and the stored success
	/// value, which is 0 on this path, is published.
	/// </summary>
	private void afterClick(DefConst.MsgBoxBtnID id)
	{
		ArrayList arrayList = new ArrayList();
		arrayList.Add(this.success);
		this.SubjectNotify(eSubjectKind.ON_CARD_SKILL_UPGRADE_REPLY, arrayList);
	}
}
