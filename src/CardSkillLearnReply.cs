using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

/// <summary>
/// Handles the skill learn reply. Only 340006 maps to the not-enough-gold text.
/// </summary>
public class CardSkillLearnReply : NetReplyBase
{
	public CardSkillLearnReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		int num = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		if (num != 0)
		{
			string empty = string.Empty;
			if (num == 340006)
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
			int id = 128;
			ArrayList arrayList = new ArrayList();
			// A single null entry is sent, so subscribers refresh on their own.
			arrayList.Add(null);
			this.SubjectNotify((eSubjectKind)id, arrayList);
		}
	}
}
