using LitJson;
using System.Collections;
using EldaTor;

/// <summary>
/// Handles the reply to upgrading equipment; subscribers get [before, after], after at the reply's level.
/// </summary>
public class EquipmentUpgradeReply : NetReplyBase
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
		Equipment before = PlayerData.instance.equipmentMgr.GetEquipment((uint)(int)obj["0"]);
		Equipment after = before.MemberwiseCopy();
		after.level = (uint)(int)obj["level"];
		SubjectNotify(eSubjectKind.ON_EQUIPMENT_UPGRADE_REPLY, new ArrayList { before, after });
	}
}
