/*
 * Keeps a list of store entries in the order they are added, which can be appended to or emptied.
 */
using System.Collections.Generic;

public class StoreDataManager
{
	private List<StoreData> _storeDataList = new List<StoreData>();

	public void AddStoreData(StoreData data)
	{
		_storeDataList.Add(data);
	}

	public void ClearAllStoreData()
	{
		_storeDataList.Clear();
	}
}
