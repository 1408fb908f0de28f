/// <summary>
/// A row of the event table: an id and its effectiveHour.
/// </summary>
public class EventRow
{
	public int id;
	public int effectiveHour;
}
