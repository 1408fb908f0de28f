using LitJson;

/// <summary>
/// One card the player holds.
/// </summary>
public class PC
{
	public uint UID;
	public uint CardID;
	public int originalRare;
	public int nowRare;
	public int level;
	public int exp;
	public int hp;
	public int attack;
	public bool isLock;
	public bool isInUse;
	public int extraHp;
	public int extraAttack;
	public int skill02;
	public int skillLevel02;
	public int weapon;
	public int armor;
	public int accessory;
	public Equipment weaponEquipment;
	public Equipment armorEquipment;
	public Equipment accessoryEquipment;

	/// <summary>
	/// A new card from the server's card struct, with the keys CardInfoReply reads.
	/// </summary>
	public PC CreatePCFromJsonData(JsonData json)
	{
		PC pc = new PC();
		pc.UID = (uint)((int)json["uid"]);
		pc.CardID = (uint)((int)json["cardId"]);
		pc.originalRare = (int)json["originalRarity"];
		pc.nowRare = (int)json["nowRarity"];
		pc.level = (int)json["level"];
		pc.exp = (int)json["exp"];
		pc.hp = (int)json["hp"];
		pc.attack = (int)json["attack"];
		pc.isLock = ((int)json["isLock"] != 0);
		pc.isInUse = ((int)json["isInUse"] != 0);
		pc.extraHp = (int)json["extraHp"];
		pc.extraAttack = (int)json["extraAt"];
		pc.skill02 = (int)json["skill2Id"];
		pc.skillLevel02 = (int)json["skill2Level"];
		pc.weapon = (int)json["weaponId"];
		pc.armor = (int)json["armorId"];
		pc.accessory = (int)json["accessoryId"];
		return pc;
	}

	/// <summary>
	/// Sets level and rarity and recomputes hp and attack from the card's design row.
	/// </summary>
	public void UpdateAttrbuiteByLevelAndRare(int newLevel, int newRare)
	{
		CardRow row = DesignTableMgr.Instance.GetCardData(CardID);
		level = newLevel;
		nowRare = newRare;
		hp = row.hp + row.hpPerLevel * (newLevel - 1) + row.hpPerRare * (newRare - 1);
		attack = row.attack + row.attackPerLevel * (newLevel - 1) + row.attackPerRare * (newRare - 1);
	}

	/// <summary>
	/// The equipment UID worn at a position: 1 weapon, 2 armor, 3 accessory; 0 for none.
	/// </summary>
	public int GetEquipmentIDByPosition(int position)
	{
		switch (position)
		{
			case 1:
				return weapon;
			case 2:
				return armor;
			case 3:
				return accessory;
			default:
				return 0;
		}
	}
}
