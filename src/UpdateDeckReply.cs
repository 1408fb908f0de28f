/*
 * Handles the deck-update reply. A nonzero status shows an error-code message box and stops.
 * Status 0 notifies VIEW_UPDATE_DECK observers with a one-element list holding that status.
 */
using LitJson;
using EldaTor;
using UnityEngine;
using System.Collections;

public class UpdateDeckReply : NetReplyBase
{
	public UpdateDeckReply()
	{

	}
	
	public override void OnNetReply(JsonData obj)
	{
        int status = (int)obj["status"];
		if(status != 0) {
			string msg = string.Empty;
			switch(status) {
				default:
					msg = DefConst.DefString.ErrorCode + status;
					break;
			}

			string[] strbtn = new string[] { DefConst.DefString.Confirm };
			MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, strbtn, null, null, 0);
			return;
		} 

        SubjectNotify(eSubjectKind.VIEW_UPDATE_DECK, new ArrayList { status });

	}

}
