/// <summary>
/// A row of the item table. extraData is JSON text, or empty.
/// </summary>
public class ItemRow
{
	public int id;
	public string name;
	public int type;
	public string description;
	public int sellPrice;
	public string useMessage;
	public string extraData;
}
