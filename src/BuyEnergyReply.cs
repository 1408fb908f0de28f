/*
 * Handles the server reply to an energy purchase. The loading circle is hidden, a nonzero status
 * shows a one-button message box, and status 0 publishes ON_BUY_ENERGY_REPLY.
 */
using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

public class BuyEnergyReply : NetReplyBase
{
	public BuyEnergyReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		int status = (int)obj["status"];
		if (status != 0)
		{
			string msg = string.Empty;
			// Only 336002 maps to GoldNotEnough; other codes show ErrorCode plus the number.
			if (status == 336002)
			{
				msg = DefConst.DefString.GoldNotEnough;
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
		// A single null entry keeps the one-item payload shape, though no data is carried.
		arrayList.Add(null);
		this.SubjectNotify(eSubjectKind.ON_BUY_ENERGY_REPLY, arrayList);
	}
}
