/*
 * Handles the reply to an education-step update. The loading circle is hidden before the status
 * check, so it clears on both the error and success paths. A nonzero status shows a message from
 * the design table, and success asks the education manager to check whether education is still
 * needed.
 */
using EldaTor;
using LitJson;

public class UpdateEducationStepReply : NetReplyBase
{
	public UpdateEducationStepReply()
	{
	
	}
	
	public override void OnNetReply(JsonData obj)
	{
        MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		int status = (int)obj["status"];
		if(status != 0) {
			string msg = string.Empty;
			switch(status) {
                // Codes 109004 and 109006 get their own messages. Any other nonzero code falls
                // back to the generic data-error text.
                case 109004:
                    msg = DesignTableMgr.Instance.GetOthersStrData((uint)OtherStrMessage.MSG_IN_WARNING_INTERRUPT).stringName;
                    break;
                case 109006:
                    msg = DesignTableMgr.Instance.GetOthersStrData((uint)OtherStrMessage.MSG_ERR_PARAM_ERROR).stringName;
                    break;
				default:
                    msg = DesignTableMgr.Instance.GetOthersStrData((uint)OtherStrMessage.MSG_ERR_DATA_ERROR).stringName;
					break;
			}
            string[] strbtn = new string[] { DefConst.DefString.Confirm};
            MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, new string[] { DefConst.DefString.Confirm}, null, null, 0);
			return;
		}

		PlayerData.instance.educationMgr.CheckNeedEducation();
	}


}
