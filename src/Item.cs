using LitJson;

public class Item
{
	public uint ID;
	public uint amount;
	public uint param1;
	public uint param2;
	public string name;
	public int type;
	public string description;
	public int sellPrice;
	public string useMessage;
	public JsonData extraData;

	/// <summary>
	/// Uses one of the item held in the backpack; false when none is left.
	/// </summary>
	public bool Use()
	{
		if (amount == 0)
			return false;
		amount--;
		PlayerData.instance.backpackMgr.UpdateItem(ID, this);
		if (type == 4 && extraData.ContainsKey("card"))
			for (int i = 0; i < extraData["card"].Count; i++)
				PlayerData.instance.pcMgr.AddPC(new PC().CreatePCFromJsonData(extraData["card"][i.ToString()]));
		return true;
	}
}
