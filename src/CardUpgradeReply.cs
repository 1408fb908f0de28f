/*
 * Handles the server reply to a card upgrade. A nonzero status shows a message box titled Error,
 * and status 0 publishes ON_CARD_UPGRADE_REPLY with one null item.
 */
using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

public class CardUpgradeReply : NetReplyBase
{
	public CardUpgradeReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		int status = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		if (status != 0)
		{
			string msg = string.Empty;
			// Only 309004 maps to GoldNotEnough; any other code shows ErrorCode plus the number.
			if (status == 309004)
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
			this.SubjectNotify(eSubjectKind.ON_CARD_UPGRADE_REPLY, arrayList);
		}
	}
}
