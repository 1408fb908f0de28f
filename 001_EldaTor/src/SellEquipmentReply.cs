using LitJson;
using System.Collections;
using EldaTor;

/// <summary>
/// Handles the reply to selling equipment; subscribers get [gold, bean] earned.
/// </summary>
public class SellEquipmentReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		int num = (int)obj["status"];
		if (num != 0)
		{
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, DefConst.DefString.ErrorCode + num, new string[] { DefConst.DefString.Confirm }, null, null, 0);
			return;
		}
		SubjectNotify(eSubjectKind.ON_SELL_EQUIPMENT_REPLY, new ArrayList { (int)obj["gold"], (int)obj["bean"] });
	}
}
