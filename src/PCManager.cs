/*
 * Keeps the player's cards by UID. AddPC replaces a card with the same UID and records its CardID
 * once in PlayerData's collection list, which RemovePC and ClearAllPC leave as it is.
 */
using System.Collections.Generic;

public class PCManager
{
	private Dictionary<uint, PC> _pcList = new Dictionary<uint, PC>();

	public void AddPC(PC pc)
	{
		_pcList[pc.UID] = pc;
		if (!PlayerData.instance.CardCollectionList.Contains((int)pc.CardID))
			PlayerData.instance.CardCollectionList.Add((int)pc.CardID);
	}

	public PC GetPC(uint UID)
	{
		if (_pcList.ContainsKey(UID))
			return _pcList[UID];
		return null;
	}

	public void RemovePC(uint UID)
	{
		_pcList.Remove(UID);
	}

	public void ClearAllPC()
	{
		_pcList.Clear();
	}

	public int GetPCCount()
	{
		return _pcList.Count;
	}
}
