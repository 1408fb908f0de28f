/// <summary>
/// The activity (event) tables, read from DesignTableMgr.
/// </summary>
public class ActivityDataMgr
{
	public EventRow GetActivityMainData(int mainId)
	{
		return DesignTableMgr.Instance.GetEventData(mainId);
	}

	/// <summary>
	/// Looks the row up by its mainId field rather than its own id, and gives null when no row has
	/// that mainId.
	/// </summary>
	public EventInfoRow GetActivityInfoDataByMainID(int mainId)
	{
		return DesignTableMgr.Instance.GetEventInfoDataByMainID(mainId);
	}

	public EventSubZoneRow GetActivityZoneData(int subZoneId)
	{
		// The cast to uint turns a negative id into a value above int.MaxValue, for example -1
		// into 4294967295, which Find rejects, so the result is null.
		return DesignTableMgr.Instance.GetEventSubZoneData((uint)subZoneId);
	}
}
