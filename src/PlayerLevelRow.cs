/// <summary>
/// A row of the player level table: a level and its exp.
/// </summary>
public class PlayerLevelRow
{
	public int level;
	public int exp;
}
