/// <summary>
/// A row of the equipment table. position: 1 weapon, 2 armor, 3 accessory.
/// </summary>
public class EquipmentRow
{
	public int id;
	public string name;
	public int position;
	public int rarity;
	public int upgradeItemId;
	public int upgradeItemAmount;
	public int upgradeBean;
	public int upgradeGold;
	public int sellGold;
	public int sellBean;
}
