/// <summary>
/// A row of the event sub-zone table. preSubZoneID is a comma list of ids, "0" for none;
/// available_times 0 means unlimited.
/// </summary>
public class EventSubZoneRow
{
	public int id;
	public string preSubZoneID;
	public int costAp;
	public int available_times;
}
