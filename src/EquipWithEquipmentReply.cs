using LitJson;
using System.Collections;

/// <summary>
/// Handles the reply to equipping: each equipment UID in the reply is now worn by the card UID given, 0 for none.
/// </summary>
public class EquipWithEquipmentReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		if (ShowStatusError(obj))
			return;
		JsonData equipList = obj["0"];
		foreach (string uid in ((IDictionary)equipList).Keys)
		{
			Equipment equipment = PlayerData.instance.equipmentMgr.GetEquipment(uint.Parse(uid));
			if (equipment != null)
				equipment.wearingCardUid = (uint)(int)equipList[uid];
		}
		SubjectNotify(eSubjectKind.ON_EQUIP_WITH_EQUIPMENT_REPLY, new ArrayList());
	}
}
