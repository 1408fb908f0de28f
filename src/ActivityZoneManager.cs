/*
 * Holds the client's record of activity zones in four dictionaries. Active zones and notice zones
 * (announced but not yet active) are keyed by int ID. Sub-zone progress is keyed by
 * "mainZoneID_subZoneID" strings, and special-event sub-zone records by string. Each Add method
 * inserts a new entry, or, when the key already exists, copies the newcomer's fields into the
 * stored object, so references already held stay valid. CheckNoticeZoneState turns notices whose
 * time has ended into active zones with their sub-zones, and CheckActiveZoneState drops expired
 * active zones; both then renumber the remaining IDs from 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Times are timestamps compared against game time. mainZoneID links the zone to the main event
/// table, while ID is only a slot number that CheckActiveZoneState reassigns.
/// </summary>
public class ActiveZone
{
	public int ID;
	public int passCount;
	public int dailyPassCount;
	public int mainZoneID;  
	public int startLongTime; 
	public int endLongTime;
}

/// <summary>
/// An announced zone; once its endLongTime passes, CheckNoticeZoneState converts it into an
/// ActiveZone.
/// </summary>
public class NoticeZone
{
	public int ID;    
	public int mainZoneID; 
	public int startLongTime;  
	public int endLongTime;
}

public class ActiveSubZone
{
	public int subZoneID;
	public int passCount;
	public int dailyPassCount;
}

public class RecordEventSubZone
{
	public string ID;    
	public int passCount;  
	public int dailyPassCount;  
}

public class ActivityZoneManager
{
	private Dictionary<int, ActiveZone> _activeZoneList = new Dictionary<int, ActiveZone>();
	private Dictionary<int, NoticeZone> _noticeZoneList = new Dictionary<int, NoticeZone>();
	private Dictionary<string, ActiveSubZone> _activeSubZoneList = new Dictionary<string, ActiveSubZone>();
	private Dictionary<string, RecordEventSubZone> _recordEventZoneList = new Dictionary<string, RecordEventSubZone>();

	public ActivityZoneManager()
	{
	}

	public void SetPassedActivityZone()
	{

	}

	public void AddActiveZone(ActiveZone activeZone)
	{
		if (activeZone == null)
			return;

		ActiveZone tmpActiveZone = GetActiveZone(activeZone.ID);
		if (tmpActiveZone != null)
		{
			// The stored object keeps its identity and takes the argument's fields; the argument
			// itself is not inserted.
			UpdateActiveZone(activeZone.ID, activeZone);
			return;
		}

		_activeZoneList.Add(activeZone.ID, activeZone);
	}

	public void RemoveActiveZone(int ID)
	{
		if (_activeZoneList.ContainsKey(ID))
			_activeZoneList.Remove(ID);
	}

	public void UpdateActiveZone(int ID, ActiveZone activeZone)
	{
		if (activeZone == null)
			return;

		ActiveZone tmpActiveZone = GetActiveZone(ID);
		if (tmpActiveZone == null)
			return;

		tmpActiveZone.passCount = activeZone.passCount;
		tmpActiveZone.dailyPassCount = activeZone.dailyPassCount;
		tmpActiveZone.mainZoneID = activeZone.mainZoneID;
		tmpActiveZone.startLongTime = activeZone.startLongTime;
		tmpActiveZone.endLongTime = activeZone.endLongTime;
	}

	public ActiveZone GetActiveZone(int ID)
	{
		if (!_activeZoneList.ContainsKey(ID))
			return null;

		return _activeZoneList[ID];
	}

	/// <summary>
	/// Linear search that returns the first zone with that main ID. Zone IDs and main IDs are
	/// different numbers.
	/// </summary>
	public ActiveZone GetActiveZoneByMainID(int mainID)
	{
		foreach (KeyValuePair<int, ActiveZone> kvp in _activeZoneList)
		{
			ActiveZone temp = kvp.Value;
			if (temp.mainZoneID == mainID)
				return temp;
		}
		return null;
	}

	public int GetActiveZoneLength()
	{
		return _activeZoneList.Count;
	}

	public void ClearAllActiveZone()
	{
		_activeZoneList.Clear();
	}

	public void CheckActiveZoneState()
	{
		// Works on a copy of the values, so entries can be removed from the dictionary inside the
		// loop.
		List<ActiveZone> activeZoneDataList = new List<ActiveZone>();
		activeZoneDataList.AddRange(_activeZoneList.Values);
		ActiveZone activeZoneData;

		int nowtime = EldaTor.GameTime.instance.getAdjustTime();

		for (int i = 0; i < activeZoneDataList.Count; i++)
		{
			activeZoneData = GetActiveZone(activeZoneDataList[i].ID);
			if (activeZoneData != null)
			{
				if (nowtime >= activeZoneData.endLongTime)
				{
					_activeZoneList.Remove(activeZoneDataList[i].ID);
				}
			}
		}

		activeZoneDataList.Clear();
		activeZoneDataList.AddRange(_activeZoneList.Values);

		// Clears the dictionary and re-adds the zones with IDs 0 to n-1 in the order the values
		// were copied, so surviving IDs 0, 2 and 5 become 0, 1 and 2. Afterwards the IDs are
		// contiguous and GetActiveZoneLength is an unused ID.
		_activeZoneList.Clear();

		for (int i = 0; i < activeZoneDataList.Count; i++)
		{
			activeZoneDataList[i].ID = i;
			AddActiveZone(activeZoneDataList[i]);
		}
	}

	///<summary>
	///特殊活动
	///</summary>
	public void AddRecordEventSubZone(RecordEventSubZone tmpEventZone)
	{
		if (tmpEventZone == null)
			return;

		RecordEventSubZone tmpSubZone = GetRecordEventSubZone(tmpEventZone.ID);
		if (tmpSubZone != null)
		{
			// Only the two pass counts are copied into the existing record.
			UpdateRecordEventSubZone(tmpEventZone);
			return;
		}

		_recordEventZoneList.Add(tmpEventZone.ID, tmpEventZone);
	}

	public void UpdateRecordEventSubZone(RecordEventSubZone tmpEventZone)
	{
		if (tmpEventZone == null)
			return;

		RecordEventSubZone tmpSubZone = GetRecordEventSubZone(tmpEventZone.ID);
		if (tmpSubZone == null)
			return;

		tmpSubZone.passCount = tmpEventZone.passCount;
		tmpSubZone.dailyPassCount = tmpEventZone.dailyPassCount;
	}

	public RecordEventSubZone GetRecordEventSubZone(string strID)
	{
		if (!_recordEventZoneList.ContainsKey(strID))
			return null;

		return _recordEventZoneList[strID];
	}

	public void ClearAllRecordEventSubZone()
	{
		_recordEventZoneList.Clear();
	}

	///<summary>
	///子关卡
	///</summary>
	public void AddActiveSubZone(string strID, ActiveSubZone tmpActiveSubZone)
	{
		if (tmpActiveSubZone == null)
			return;

		ActiveSubZone tmpSubZone = GetActiveSubZone(strID);
		if (tmpSubZone != null)
		{
			UpdateActiveSubZone(strID, tmpActiveSubZone);
			return;
		}

		_activeSubZoneList.Add(strID, tmpActiveSubZone);
	}

	public void UpdateActiveSubZone(string strID, ActiveSubZone tmpActivitySubZone)
	{
		if (tmpActivitySubZone == null)
			return;

		ActiveSubZone tmpSubZone = GetActiveSubZone(strID);
		if (tmpSubZone == null)
			return;

		tmpSubZone.passCount = tmpActivitySubZone.passCount;
		tmpSubZone.dailyPassCount = tmpActivitySubZone.dailyPassCount;
	}

	public ActiveSubZone GetActiveSubZone(string strID)
	{
		if (!_activeSubZoneList.ContainsKey(strID))
			return null;

		return _activeSubZoneList[strID];
	}

	public void ClearAllActiveSubZone()
	{
		_activeSubZoneList.Clear();
	}

	///<summary>
	///公告
	///</summary>
	public void AddNoticeZone(NoticeZone noticeZone)
	{
		if (noticeZone == null)
			return;

		NoticeZone tmpNoticeZone = GetNoticeZone(noticeZone.ID);
		if (tmpNoticeZone != null)
		{
			UpdateNoticeZone(noticeZone.ID, noticeZone);
			return;
		}

		_noticeZoneList.Add(noticeZone.ID, noticeZone);
	}

	public void UpdateNoticeZone(int ID, NoticeZone noticeZone)
	{
		if (noticeZone == null)
			return;

		NoticeZone tmpNoticeZone = GetNoticeZone(ID);
		if (tmpNoticeZone == null)
			return;

		tmpNoticeZone.mainZoneID = noticeZone.mainZoneID;
		tmpNoticeZone.startLongTime = noticeZone.startLongTime;
		tmpNoticeZone.endLongTime = noticeZone.endLongTime;
	}

	public NoticeZone GetNoticeZone(int ID)
	{
		if (!_noticeZoneList.ContainsKey(ID))
			return null;

		return _noticeZoneList[ID];
	}

	public int GetNoticeZoneLength()
	{
		return _noticeZoneList.Count;
	}

	public void ClearAllNoticeZone()
	{
		_noticeZoneList.Clear();
	}

	public void CheckNoticeZoneState()
	{
		List<NoticeZone> noticeZoneDataList = new List<NoticeZone>();
		noticeZoneDataList.AddRange(_noticeZoneList.Values);

		int nowtime = EldaTor.GameTime.instance.getAdjustTime();
		for (int i = 0; i < noticeZoneDataList.Count; i++)
		{
			NoticeZone noticeZoneData = GetNoticeZone(noticeZoneDataList[i].ID);
			if (noticeZoneData != null)
			{
				if (nowtime >= noticeZoneData.endLongTime)
				{
					// A notice whose time has ended becomes an active zone. The zone starts at the
					// notice's end and lasts effectiveHour hours counted from the local clock now.
					ActiveZone activeZone = new ActiveZone();

					//设置ID
					EventRow tableEventMainRow = Main.Instance.activityDataMgr.GetActivityMainData(noticeZoneData.mainZoneID);
					if (tableEventMainRow == null)
					{
						// Leaves the whole method, so the remaining notices and the renumbering
						// below are skipped on this pass.
						return;
					}

					// Using Count as the new ID relies on IDs being 0 to Count-1. If that ID were
					// taken, AddActiveZone would overwrite the existing zone's fields.
					activeZone.ID = GetActiveZoneLength();
					activeZone.mainZoneID = noticeZoneData.mainZoneID;
					activeZone.passCount = 0;
					activeZone.dailyPassCount = 0;
					activeZone.startLongTime = noticeZoneData.endLongTime;
					int effectiveHour = tableEventMainRow.effectiveHour;
					// Counted from now, not from startLongTime: with effectiveHour 24, the zone
					// ends 24 hours after this call.
					DateTime endTime = DateTime.Now.AddHours(effectiveHour);
					int endTimeStamp = EldaTor.GameTime.instance.getDateTime2TimeStamp(endTime);
					activeZone.endLongTime = endTimeStamp;

					AddActiveZone(activeZone);

					EventInfoRow tableEventInfoRow = Main.Instance.activityDataMgr.GetActivityInfoDataByMainID(activeZone.mainZoneID);
					if (tableEventInfoRow == null)
					{
						// Without an info row, the zone stays active but gets no sub-zones.
						_noticeZoneList.Remove(noticeZoneData.ID);
						continue;
					}
					// param is a comma list of sub-zone IDs; empty entries, as a trailing comma
					// leaves, are skipped.
					string[] parameter = tableEventInfoRow.param.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					// int.Parse throws on any entry that is not an integer, such as "3.0", unlike
					// the double parse used for preSubZoneID.
					int[] paramIntArrary = Array.ConvertAll<string, int>(parameter, int.Parse);

					for (int j = 0; j < paramIntArrary.Length; j++)
					{
						ActiveSubZone tmpActiveSubZone = new ActiveSubZone();

						tmpActiveSubZone.subZoneID = paramIntArrary[j];
						// The key looks like "12_3" for main zone 12 and sub-zone 3, the same
						// format the controller's checks look up.
						string strID = activeZone.mainZoneID + "_" + tmpActiveSubZone.subZoneID;

						// If the key already exists in that manager, its pass counts are reset to
						// the new object's 0 values.
						PlayerData.instance.activityZoneMgr.AddActiveSubZone(strID, tmpActiveSubZone);
					}

					// Removing mid-loop is allowed because the loop walks the copied list.
					_noticeZoneList.Remove(noticeZoneData.ID);
				}
			}
		}

		noticeZoneDataList.Clear();
		noticeZoneDataList.AddRange(_noticeZoneList.Values);


		_noticeZoneList.Clear();

		// Notices are renumbered from 0 the same way active zones are.
		for (int i = 0; i < noticeZoneDataList.Count; i++)
		{
			noticeZoneDataList[i].ID = i;
			AddNoticeZone(noticeZoneDataList[i]);
		}
	}

	public void AddPassCount(string strID, int count = 1)
	{
		// Zero or negative counts are ignored, so the count never decreases here. Unknown keys are
		// ignored too.
		if (count <= 0)
			return;

		ActiveSubZone activityZoneData = GetActiveSubZone(strID);
		if (activityZoneData == null)
			return;

		activityZoneData.passCount += count;
	}

	public int GetPassCount(string strID)
	{
		ActiveSubZone activityZoneData = GetActiveSubZone(strID);
		// An unknown key reads as 0.
		if (activityZoneData == null)
			return 0;

		return activityZoneData.passCount;
	}

	public int GetDailyPassCount(string strID)
	{
		ActiveSubZone activityZoneData = GetActiveSubZone(strID);
		// An unknown key reads as 0.
		if (activityZoneData == null)
			return 0;

		return activityZoneData.dailyPassCount;
	}

	public bool IsPassed(string strID)
	{
		// True once passCount is at least 1. An unknown key counts as not passed.
		if (GetPassCount(strID) > 0)
			return true;
		else
		{
			return false;
		}
	}
}
