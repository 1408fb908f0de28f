using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

/// <summary>
/// Handles the energy purchase reply. Success notifies with a single null entry, so subscribers
/// must refresh from their own state.
/// </summary>
public class BuyEnergyReply : NetReplyBase
{
	public BuyEnergyReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		int num = (int)obj["status"];
		if (num != 0)
		{
			string empty = string.Empty;
			// Only 336002 gets the not-enough-gold text. Every other non-zero status shows the
			// numeric code.
			if (num == 336002)
			{
				empty = DefConst.DefString.GoldNotEnough;
			}
			else
			{
				empty = DefConst.DefString.ErrorCode + num;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(null, empty, new string[]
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
		int id2 = 123;
		ArrayList arrayList = new ArrayList();
		arrayList.Add(null);
		this.SubjectNotify((eSubjectKind)id2, arrayList);
	}
}
