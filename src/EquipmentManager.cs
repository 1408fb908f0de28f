/*
 * Keeps equipment in a dictionary keyed by UID and offers adding, lookup, update, removal and a
 * sorted listing. AddEquipment logs and refuses null items or UIDs already present, and
 * UpdateEquipment logs and refuses UIDs that are absent, so each UID maps to one item.
 * GetEquipmentList copies the values into a new list ordered by position, rarity, level and
 * equipment ID.
 */
using UnityEngine;
using System.Collections.Generic;


public class EquipmentManager
{
    /// <summary>
    /// AddEquipment and UpdateEquipment both store an item under its own UID, so each key equals
    /// its item's UID.
    /// </summary>
    private Dictionary<uint, Equipment> _equipmentList = new Dictionary<uint, Equipment>();   //裝備欄


    public EquipmentManager()
    {
    }

    /// <summary>
    /// 添加裝備至裝備欄
    /// </summary>
    /// <param name="equipment">添加裝備</param>
    public void AddEquipment(Equipment equipment)
    {
        if (equipment == null)
        {
            DLog.Error("EquipmentManager.AddEquipment() error : null v");
            return;
        }

        if (_equipmentList.ContainsKey(equipment.UID))
        {
            DLog.Error("EquipmentManager.AddEquipment() error : already have this UID : " + equipment.UID);
            return;
        }

        _equipmentList.Add(equipment.UID, equipment);

    }

    /// <summary>
    /// 找到裝備
    /// </summary>
    /// <param name="UID">個別裝備id</param>
    public Equipment GetEquipment(uint UID)
    {
        // An unknown UID returns null instead of throwing.
        if (_equipmentList.ContainsKey(UID))
        {
            return _equipmentList[UID];
        }
        return null;
    }

    /// <summary>
    /// 移除裝備欄的裝備
    /// </summary>
    /// <param name="UID">個別裝備id</param>
    public void RemoveEquipment(uint UID)
    {
        // Removing a UID that is absent does nothing.
        if (_equipmentList.ContainsKey(UID))
        {
            _equipmentList.Remove(UID);
        }
    }

    public void ClearAllEquipment()
    {
        _equipmentList.Clear();
    }

    public int GetEquipmentCount()
    {
        return _equipmentList.Count;
    }

    public void UpdateEquipment(Equipment equipmentData)
    {
        // A null update returns without logging, unlike AddEquipment.
        if (equipmentData == null)
        {
            return;
        }

        // Only replaces an existing entry; new UIDs must go through AddEquipment.
        if (!_equipmentList.ContainsKey(equipmentData.UID))
        {
            DLog.Error("EquipmentManager.UpdateEquipment() error : this UID is not exist.: " + equipmentData.UID);
            return;
        }

        _equipmentList[equipmentData.UID] = equipmentData;
    }

    /// <summary>
    /// 裝備欄排序：位置、稀有度、等級、ID
    /// </summary>
    public List<Equipment> GetEquipmentList()
    {
        List<Equipment> returnItems = new List<Equipment>();

        //用LIST存放裝備
        List<Equipment> tempItems = new List<Equipment>();
        tempItems.AddRange(_equipmentList.Values);

        //,根據位置 稀有度 等級 ID 排序
        tempItems.Sort((Equipment x, Equipment y) =>
        {
            if (x.position > y.position)
            {
                // Higher Priority x
                return 1;
            }
            else if (x.position < y.position)
            {
                // Higher Priority y
                return -1;
            }
            else
            {
                if (x.rarity > y.rarity)
                {
                    // Higher Priority x
                    return -1;
                }
                else if (x.rarity < y.rarity)
                {
                    // Higher Priority y
                    return 1;
                }
                else
                {
                    if (x.level > y.level)
                    {
                        // Higher Priority x
                        return -1;
                    }
                    else if (x.level < y.level)
                    {
                        // Higher Priority y
                        return 1;
                    }
                    else
                    {
                        if (x.equipmentID > y.equipmentID)
                        {
                            // Higher Priority x
                            return 1;
                        }
                        else if (x.equipmentID < y.equipmentID)
                        {
                            // Higher Priority y
                            return -1;
                        }
                        else
                        {
                            // Equal
                            return 0;
                        }
                    }
                }
            }
        });


        // The caller receives a list separate from the dictionary, so adding to or removing from
        // it leaves the stored set unchanged.
        foreach (Equipment item in tempItems)
        {
            returnItems.Add(item);
        }

        return returnItems;
    } 
}
