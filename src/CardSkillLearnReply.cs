/*
 * Handles the server reply to learning a card skill. A nonzero status shows a message box titled
 * Error, and status 0 publishes ON_CARD_SKILL_LEARN_REPLY with one null item.
 */
using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

public class CardSkillLearnReply : NetReplyBase
{
	public CardSkillLearnReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		int status = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		if (status != 0)
		{
			string msg = string.Empty;
			// Only 340006 maps to GoldNotEnough; any other code shows ErrorCode plus the number.
			if (status == 340006)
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
			ArrayList arrayList = new ArrayList();
			arrayList.Add(null);
			this.SubjectNotify(eSubjectKind.ON_CARD_SKILL_LEARN_REPLY, arrayList);
		}
	}
}
