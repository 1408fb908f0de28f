using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

/// <summary>
/// Handles the gold purchase reply. The failure that matters here is a gem shortage, not a gold
/// shortage.
/// </summary>
public class BuyGoldReply : NetReplyBase
{
	public BuyGoldReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		int num = (int)obj["status"];
		if (num != 0)
		{
			string empty = string.Empty;
			if (num == 379001)
			{
				empty = DefConst.DefString.NoEnoughGem;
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
		int id2 = 164;
		ArrayList arrayList = new ArrayList();
		// A single null entry is sent, so subscribers must re-read the gold balance themselves.
		arrayList.Add(null);
		this.SubjectNotify((eSubjectKind)id2, arrayList);
	}
}
