/// <summary>
/// Holds one store id, which the constructor sets from its argument.
/// </summary>
public class StoreData
{
	public int storeID;

	public StoreData(int id)
	{
		storeID = id;
	}
}
