/// <summary>
/// filename names the fx prefab; an empty one is logged and skipped.
/// </summary>
public class EffectRow
{
	public int id;
	public string filename;
	public string sound;
	public string show;
}
