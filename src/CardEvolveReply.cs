using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

/// <summary>
/// Handles the card evolve reply. The dialog is titled Error, unlike the purchase replies, which
/// pass a null title.
/// </summary>
public class CardEvolveReply : NetReplyBase
{
	public CardEvolveReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		int num = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		if (num != 0)
		{
			string empty = string.Empty;
			if (num == 311007)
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
			int id = 112;
			ArrayList arrayList = new ArrayList();
			// No card data comes with the reply. Subscribers get a single null entry.
			arrayList.Add(null);
			this.SubjectNotify((eSubjectKind)id, arrayList);
		}
	}
}
