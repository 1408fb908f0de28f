/*
 * Handles the server reply to raising the equipment limit. A nonzero status shows a one-button
 * message box. Status 0 stores the new limit and the two purchase counts in fields, and afterClick
 * publishes them as ON_BUY_EQUIPMENT_LIMIT_REPLY.
 */
using LitJson;
using System.Collections;
using EldaTor;
using UnityEngine;

public class BuyEquipmentLimitReply : NetReplyBase
{
	/// <summary>
	/// These keep the last successful reply's values; an error reply leaves them untouched and
	/// publishes nothing.
	/// </summary>
	private int limit;
	private int countByBean;
	private int countByGem;

	public BuyEquipmentLimitReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		int status = (int)obj["status"];
		if (status != 0)
		{
			string msg = string.Empty;
			switch (status)
			{
			// 339002 maps to defaultStr0552 and 339003 to GoldNotEnough; every other code shows
			// ErrorCode plus the number.
			case 339002:
				msg = DefConst.DefString.defaultStr0552;
				break;
			case 339003:
				msg = DefConst.DefString.GoldNotEnough;
				break;
			default:
				msg = DefConst.DefString.ErrorCode + status;
				break;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, new string[]
			{
				DefConst.DefString.Confirm
			}, null, null, 0);
		}
		else
		{
			this.limit = (int)obj["limit"];
			this.countByBean = (int)obj["countByBean"];
			this.countByGem = (int)obj["countByGem"];
			this.afterClick(0);
		}
	}

	private void afterClick(int id = 0)
	{
		ArrayList arrayList = new ArrayList();
		// The payload order is limit, countByBean, countByGem, and subscribers read it by index.
		arrayList.Add(this.limit);
		arrayList.Add(this.countByBean);
		arrayList.Add(this.countByGem);
		this.SubjectNotify(eSubjectKind.ON_BUY_EQUIPMENT_LIMIT_REPLY, arrayList);
	}
}
