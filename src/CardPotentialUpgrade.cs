/*
 * Handles the server reply to a card potential upgrade. A nonzero status shows an error box, and
 * status 0 publishes ON_CARD_POTENTIAL_UPGRADE_REPLY with the isBigSuccess flag.
 */
using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

public class CardPotentialUpgrade : NetReplyBase
{
	public CardPotentialUpgrade()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		int status = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		if (status != 0)
		{
			string msg = string.Empty;
			// Only 380004 maps to GoldNotEnough; other codes show ErrorCode plus the number.
			if (status == 380004)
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
			// The isBigSuccess field must be a JSON boolean for this cast, and it becomes the only
			// payload item.
			bool isBigSuccess = (bool)obj["isBigSuccess"];
			ArrayList arrayList = new ArrayList();
			arrayList.Add(isBigSuccess);
			this.SubjectNotify(eSubjectKind.ON_CARD_POTENTIAL_UPGRADE_REPLY, arrayList);
		}
	}
}
