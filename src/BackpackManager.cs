/*
 * Keeps the player's items keyed by item ID. Re-added items are merged into the stored entry, and
 * the list getter returns a sorted copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackpackManager
{
	private Dictionary<uint, Item> _backpackList = new Dictionary<uint, Item>();

	public BackpackManager()
	{
	}

	public void AddItem(Item commonItem)
	{
		if (commonItem == null)
			return;

		Item tmpItem = GetItem(commonItem.ID);
		if (tmpItem != null)
		{
			// For a known ID, only the new amount is taken; the stored item's other fields are
			// kept.
			UpdateItem(commonItem.ID, commonItem);
			return;
		}

		_backpackList.Add(commonItem.ID, commonItem);
	}

	public void UpdateItem(uint ID, Item commonItem)
	{
		if (commonItem == null)
			return;

		Item tmpItem = GetItem(ID);
		if (tmpItem == null)
			return;

		// An amount of 0 or less removes the item, so an update to 0 deletes it. A new ID is still
		// inserted by AddItem whatever its amount.
		if (commonItem.amount > 0)
		{
			tmpItem.amount = commonItem.amount;
		}
		else
		{
			_backpackList.Remove(ID);
		}
	}
	
	public Item GetItem(uint ID)
	{
		if (!_backpackList.ContainsKey(ID))
			return null;

		return _backpackList[ID];
	}

	public void ClearAllItem()
    {
		_backpackList.Clear();
	}

	public List<Item> getBackpackList()
	{
		List<Item> items = new List<Item>();
        List<Item> itemsPre = new List<Item>();

        itemsPre.AddRange(_backpackList.Values);

        // Sorts ascending by type, then by ID: type 1 with ID 9 comes before type 2 with ID 3.
        itemsPre.Sort((Item x, Item y) =>
        {
            if (x.type > y.type)
            {
                return 1;
            }
            else if (x.type < y.type)
            {
                return -1;
            }
            else
            {
                if (x.ID > y.ID )
                {
                    return 1;
                }
                else if (x.ID < y.ID )
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        });

        foreach (Item item in itemsPre)
		{
			items.Add(item);
		}

		return items;
	}
}
