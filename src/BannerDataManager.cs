/*
 * Stores banner records (id, image file name, link) keyed by id, with add, lookup, removal, count,
 * clear and a list snapshot.
 */
using System.Collections.Generic;

public class BannerData
{
	public string id;
	public string filename;
	public string link;

	public BannerData(string _id, string _filename, string _link)
	{
		this.id = _id;
		this.filename = _filename;
		this.link = _link;
	}
}

public class BannerDataManager
{
	private Dictionary<string, BannerData> _bannerDataList = new Dictionary<string, BannerData>();

	public BannerDataManager()
	{
	}

	public void AddBannerData(BannerData bannerData)
	{
		if (bannerData == null)
			return;

		BannerData tmpBannerData = GetBannerData(bannerData.id);
		if (tmpBannerData != null)
		{
			UpdateBannerData(bannerData.id, bannerData);
			return;
		}

		// Reached only for an unknown id, so Dictionary.Add cannot meet a duplicate key here.
		_bannerDataList.Add(bannerData.id, bannerData);
	}

	public void UpdateBannerData(string ID, BannerData bannerData)
	{
		if (bannerData == null)
			return;

		BannerData tmpBannerData = GetBannerData(ID);
		if (tmpBannerData == null)
			return;
	}

	public BannerData GetBannerData(string ID)
	{
		if (!_bannerDataList.ContainsKey(ID))
			return null;

		return _bannerDataList[ID];
	}

	public bool RemoveBannerData(string ID)
	{
		// Returns false when the id is not present, true after removing it.
		if (!_bannerDataList.ContainsKey(ID))
			return false;

		_bannerDataList.Remove(ID);
		return true;
	}

	public int Count
	{
		get { return _bannerDataList.Count; }
	}

	public void ClearAllBannerData()
	{
		_bannerDataList.Clear();
	}

	public List<BannerData> getBannerList()
	{
		// Builds a new list on each call; its elements are the stored BannerData objects.
		List<BannerData> bannerDatas = new List<BannerData>();

		foreach (KeyValuePair<string, BannerData> kvp in _bannerDataList)
		{
			bannerDatas.Add(kvp.Value);
		}
		return bannerDatas;
	}
}
