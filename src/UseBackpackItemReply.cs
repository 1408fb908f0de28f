using LitJson;
using System.Collections;

/// <summary>
/// Handles the reply to using a backpack item: the item goes to subscribers with the reply's extraData, e.g. the cards a
/// card pack gives.
/// </summary>
public class UseBackpackItemReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		if (ShowStatusError(obj))
			return;
		Item item = PlayerData.instance.backpackMgr.GetItem((uint)(int)obj["0"]);
		item.extraData = obj["extraData"];
		SubjectNotify(eSubjectKind.ON_USE_BACKPACK_ITEM_REPLY, new ArrayList { item });
	}
}
