using System.Collections;
using EldaTor;
using LitJson;

/// <summary>
/// The handler of one reply command; observers attach to its subject.
/// </summary>
public class NetReplyBase
{
	public UjSubject observer = new UjSubject();

	public virtual void OnNetReply(JsonData obj)
	{
	}

	/// <summary>
	/// Hides the loading circle and shows the error code of a reply whose status is not 0; true for such a reply.
	/// </summary>
	protected bool ShowStatusError(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		int status = (int)obj["status"];
		if (status != 0)
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, DefConst.DefString.ErrorCode + status, new string[] { DefConst.DefString.Confirm }, null, null, 0);
		return status != 0;
	}

	public void SubjectNotify(eSubjectKind notifyKind, ArrayList args)
	{
		observer.Notify(notifyKind, args);
	}
}
