/// <summary>
/// A row of the combination table, holding its id, icon and skill id.
/// </summary>
public class CombinationRow
{
	public int id;
	public string icon;
	public int skillId;
}
