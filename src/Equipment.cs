/// <summary>
/// Holds one owned piece of equipment and the UID of the card wearing it, 0 for none. Its upgrade
/// cost and sell values scale linearly with level, read from its equipment-table row.
/// </summary>
public class Equipment
{
	public uint UID;
	public uint equipmentID;
	public uint position;
	public int rarity;
	public uint level = 1;
	public uint wearingCardUid;

	/// <summary>
	/// Puts this on the card at the position, or takes it off when that card already wears it.
	/// </summary>
	public void setWearing(uint pos, PC pc)
	{
		// Touching a piece the card already wears takes it off; otherwise whatever the slot held
		// is released and this piece goes on.
		bool bTakeOff = (wearingCardUid == pc.UID);
		Equipment released = PlayerData.instance.equipmentMgr.GetEquipment((uint)pc.GetEquipmentIDByPosition((int)pos));
		if (!bTakeOff && released != null)
			released.wearingCardUid = 0;
		wearingCardUid = bTakeOff ? 0 : pc.UID;
		int equipUID = bTakeOff ? 0 : (int)UID;
		Equipment worn = bTakeOff ? null : this;
		// Positions other than 1 to 3 change only wearingCardUid and any released piece.
		switch (pos)
		{
			case 1:
				pc.weapon = equipUID;
				pc.weaponEquipment = worn;
				break;
			case 2:
				pc.armor = equipUID;
				pc.armorEquipment = worn;
				break;
			case 3:
				pc.accessory = equipUID;
				pc.accessoryEquipment = worn;
				break;
		}
	}

	/// <summary>
	/// The cost of the next level: [special item, bean, gold].
	/// </summary>
	public Item[] getUpgradeCostItem()
	{
		EquipmentRow row = DesignTableMgr.Instance.GetEquipmentData(equipmentID);
		// Each amount is the row's per-level value times the current level: an upgradeGold of 100
		// at level 3 costs 300 gold.
		return new Item[]
		{
			ItemManager.CreateItem((uint)row.upgradeItemId, (uint)row.upgradeItemAmount * level, 0, 0, null),
			ItemManager.CreateItem(ItemManager.BEAN_ITEM_ID, (uint)row.upgradeBean * level, 0, 0, null),
			ItemManager.CreateItem(ItemManager.GOLD_ITEM_ID, (uint)row.upgradeGold * level, 0, 0, null),
		};
	}

	public Equipment MemberwiseCopy()
	{
		return (Equipment)MemberwiseClone();
	}

	public int calculateEquipmentGold()
	{
		return DesignTableMgr.Instance.GetEquipmentData(equipmentID).sellGold * (int)level;
	}

	public int calculateEquipmentBean()
	{
		return DesignTableMgr.Instance.GetEquipmentData(equipmentID).sellBean * (int)level;
	}
}
