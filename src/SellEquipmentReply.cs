using LitJson;
using System.Collections;

/// <summary>
/// Handles the reply to selling equipment; subscribers get [gold, bean] earned.
/// </summary>
public class SellEquipmentReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		if (ShowStatusError(obj))
			return;
		SubjectNotify(eSubjectKind.ON_SELL_EQUIPMENT_REPLY, new ArrayList { (int)obj["gold"], (int)obj["bean"] });
	}
}
