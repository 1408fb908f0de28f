using LitJson;
using System.Collections;
using EldaTor;

/// <summary>
/// Handles the reply to using a backpack item: the item goes to subscribers with the reply's extraData, e.g. the cards a
/// card pack gives.
/// </summary>
public class UseBackpackItemReply : NetReplyBase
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
		Item item = PlayerData.instance.backpackMgr.GetItem((uint)(int)obj["0"]);
		item.extraData = obj["extraData"];
		SubjectNotify(eSubjectKind.ON_USE_BACKPACK_ITEM_REPLY, new ArrayList { item });
	}
}
