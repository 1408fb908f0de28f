/// <summary>
/// Row of the "dialog" design table, looked up by GetDialogData with an int id.
/// </summary>
public class DialogRow
{
	public int id;
	public string speaker;
	public string text;
}
