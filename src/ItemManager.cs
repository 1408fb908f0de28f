using LitJson;

public static class ItemManager
{
	public const uint GOLD_ITEM_ID = 1;
	public const uint BEAN_ITEM_ID = 2;

	/// <summary>
	/// An item from the item table; extraData given by the server takes the place of the table's.
	/// </summary>
	public static Item CreateItem(uint ID, uint amount, uint param1, uint param2, JsonData extraData)
	{
		Item item = new Item();
		item.ID = ID;
		item.amount = amount;
		item.param1 = param1;
		item.param2 = param2;
		item.extraData = extraData;
		ItemRow row = DesignTableMgr.Instance.GetItemData(ID);
		if (row == null)
			return item;
		item.name = row.name;
		item.type = row.type;
		item.description = row.description;
		item.sellPrice = row.sellPrice;
		item.useMessage = row.useMessage;
		if (extraData == null && !string.IsNullOrEmpty(row.extraData))
			item.extraData = JsonMapper.ToObject(row.extraData);
		return item;
	}
}
