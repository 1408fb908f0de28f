/// <summary>
/// Holds one skill row's id together with the id of its effect.
/// </summary>
public class SkillRow
{
	public int id;
	public int effectId;
}
