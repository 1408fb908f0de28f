using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

/// <summary>
/// Handles the card level upgrade reply. Success sends a single null entry, and 309004 means not
/// enough gold.
/// </summary>
public class CardUpgradeReply : NetReplyBase
{
	public CardUpgradeReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		int num = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		if (num != 0)
		{
			string empty = string.Empty;
			if (num == 309004)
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
			int id = 111;
			ArrayList arrayList = new ArrayList();
			arrayList.Add(null);
			this.SubjectNotify((eSubjectKind)id, arrayList);
		}
	}
}
