/// <summary>
/// A row of the VIP rule table, keyed by VIP level. vip6 is a percentage.
/// </summary>
public class VipRuleRow
{
	public int id;
	public float vip6;
}
