using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

/// <summary>
/// Handles the potential upgrade reply. "isBigSuccess" must be a JSON boolean; the cast fails on an
/// integer.
/// </summary>
public class CardPotentialUpgrade : NetReplyBase
{
	public CardPotentialUpgrade()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		int num = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		if (num != 0)
		{
			string empty = string.Empty;
			if (num == 380004)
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
			bool isBigSuccess = (bool)obj["isBigSuccess"];
			int id = 165;
			ArrayList arrayList = new ArrayList();
			// Subscribers receive only whether the upgrade was a big success.
			arrayList.Add(isBigSuccess);
			this.SubjectNotify((eSubjectKind)id, arrayList);
		}
	}
}
