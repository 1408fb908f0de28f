/*
 * Handles the server reply to a gold purchase. The loading circle is hidden, a nonzero status
 * shows a one-button message box, and status 0 publishes ON_BUY_GOLD_REPLY with a single null
 * payload item.
 */
using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

public class BuyGoldReply : NetReplyBase
{
	public BuyGoldReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		int status = (int)obj["status"];
		if (status != 0)
		{
			string msg = string.Empty;
			// Only 379001 maps to NoEnoughGem; any other code shows ErrorCode plus the number.
			if (status == 379001)
			{
				msg = DefConst.DefString.NoEnoughGem;
			}
			else
			{
				msg = DefConst.DefString.ErrorCode + status;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, new string[]
			{
				DefConst.DefString.Confirm
			}, null, null, 0);
		}
		else
		{
			this.afterClick(0);
		}
	}

	private void afterClick(int id = 0)
	{
		ArrayList arrayList = new ArrayList();
		arrayList.Add(null);
		this.SubjectNotify(eSubjectKind.ON_BUY_GOLD_REPLY, arrayList);
	}
}
