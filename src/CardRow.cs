/// <summary>
/// A row of the card table. combinationSkills is a comma list of combination ids, "0" for none.
/// </summary>
public class CardRow
{
	public int id;
	public int baseExp;
	public int hp;
	public int attack;
	public int hpPerLevel;
	public int attackPerLevel;
	public int hpPerRare;
	public int attackPerRare;
	public int skill1;
	public int skill2;
	public string combinationSkills;
	public int formulaId;
}
