/// <summary>
/// A row of the event info table. param is a comma list of sub-zone ids.
/// </summary>
public class EventInfoRow
{
	public int id;
	public int mainId;
	public string param;
}
