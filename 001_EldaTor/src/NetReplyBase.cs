using System.Collections;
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

	public void SubjectNotify(eSubjectKind notifyKind, ArrayList args)
	{
		observer.Notify(notifyKind, args);
	}
}
