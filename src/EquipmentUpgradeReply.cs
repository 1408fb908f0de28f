using LitJson;
using System.Collections;

/// <summary>
/// Handles the reply to upgrading equipment; subscribers get [before, after], after at the reply's level.
/// </summary>
public class EquipmentUpgradeReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		if (ShowStatusError(obj))
			return;
		Equipment before = PlayerData.instance.equipmentMgr.GetEquipment((uint)(int)obj["0"]);
		Equipment after = before.MemberwiseCopy();
		after.level = (uint)(int)obj["level"];
		SubjectNotify(eSubjectKind.ON_EQUIPMENT_UPGRADE_REPLY, new ArrayList { before, after });
	}
}
