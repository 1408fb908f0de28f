/// <summary>
/// A row of the other-string table: an id and its stringName.
/// </summary>
public class OtherStrRow
{
	public int id;
	public string stringName;
}
