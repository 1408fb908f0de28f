/*
 * Decides whether the player may enter an activity zone or one of its sub-zones, and returns a
 * result code. onSelectActivitySubZone runs the check methods in a fixed order and returns the
 * code of the first check that fails, so each check can also be called on its own. Sub-zone
 * progress comes from the activity zone manager on PlayerData, and sub-zone rules come from the
 * activity design data. Sub-zone keys are built as the zone ID, an underscore, then the sub-zone
 * ID.
 */
using UnityEngine;

public class ActivityZoneDataController
{
	/// <summary>
	/// The reference is taken once, in the constructor, so PlayerData.instance must exist before
	/// this controller is built.
	/// </summary>
	ActivityZoneManager activitySubZoneMgr;
	
	public ActivityZoneDataController()
	{
		activitySubZoneMgr = PlayerData.instance.activityZoneMgr;
	}


	/// <summary>
	/// 选择Zone
	/// </summary>
	public ACTIVITY_SELECT_ZONE_RESULT onSelectActivityZone(uint uiActivityZoneID_)
	{
		if (!zoneActivityCheckAvailableTime(uiActivityZoneID_))
		{
			return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_ERROR_TIME;
		}
		return ACTIVITY_SELECT_ZONE_RESULT.RESULT_OK;

	}


	/// <summary>
	/// 选择Zone后，选择子关卡
	/// </summary>
	public ACTIVITY_SELECT_ZONE_RESULT onSelectActivitySubZone(uint uiActivityZoneID,uint uiActivitySubZoneID_)
	{
		// Order matters here. A player who lacks both a passed predecessor and enough action
		// points gets RESULT_FAIL_PRE_ZONE_NOT_PASS, because the predecessor check runs first.
		if (!activitySubZoneCheckPreSubZone(uiActivityZoneID, uiActivitySubZoneID_))
		{
			return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_PRE_ZONE_NOT_PASS;
		}

		if (!activitySubZoneCheckChallengeTimes(uiActivityZoneID, uiActivitySubZoneID_))
		{
			return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_NO_CHALLENGE_COUNT;
		}

		if (!activitySubZoneCheckActPoint(uiActivitySubZoneID_, PlayerData.instance.ep))
		{
			return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_NO_ACT_POINT;
		}

		if (!activityCheckUserBagSpace())
		{
			return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_NO_BAG_SPACE;
		}

		if (!zoneActivityCheckAvailableTime(uiActivityZoneID))
		{
			return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_ERROR_TIME;
		}


		return ACTIVITY_SELECT_ZONE_RESULT.RESULT_OK;
	}

	public bool activityZoneCheckPreSubZone(uint iActivityZoneID)
	{
		return true;
	}

	public bool activityZoneCheckLevel(uint iActivityZoneID, int iActivityNowLevel)
	{
		return true;
	}

	public bool zoneActivityCheckAvailableTime(uint iActivityZoneID)
	{
		// Looks the zone up by its main zone ID, not by its dictionary key. A missing zone logs an
		// error and counts as unavailable.
		ActiveZone activityZoneData = PlayerData.instance.activityZoneMgr.GetActiveZoneByMainID((int)iActivityZoneID);
		if (activityZoneData == null)
		{
			DLog.Error("zoneActivityCheckAvailableTime -> GetActiveZone Error");
			return false;
		}
		int nowTimeStamp = EldaTor.GameTime.instance.getNowTimeStamp();
		// The zone counts as ended from endLongTime on: with endLongTime 1000, a time of 999
		// passes and 1000 fails.
		if (nowTimeStamp >= activityZoneData.endLongTime)
		{
			return false;
		}

		return true;
	}


	public bool activitySubZoneCheckPreSubZone(uint iActivityZoneID, uint iActivitySubZoneID)
	{
		EventSubZoneRow data = Main.Instance.activityDataMgr.GetActivityZoneData((int)iActivitySubZoneID);
		if (data == null)
		{
			return false;
		}
		char[] delimiterChars = { ',' };
		// preSubZoneID is a comma list of predecessor sub-zone IDs. An empty entry or a 0 returns
		// true at once, so later entries go unchecked: for "5,0,7" only sub-zone 5 must be passed.
		string[] list = data.preSubZoneID.Split(delimiterChars);	

		foreach (string s in list)
		{
			if (s == null || s.Length == 0)
			{
				return true;
			}
			// Parsed through double, so an entry of "5.0" gives 5.
			int iPre = (int)System.Convert.ToDouble(s);
			if (iPre == 0)
			{
				return true;
			}
			// The key looks like "12_5" for zone 12 and predecessor 5. The predecessor must be
			// recorded and passed at least once.
			ActiveSubZone activeSubZone = activitySubZoneMgr.GetActiveSubZone(iActivityZoneID + "_" + iPre);
			if (activeSubZone == null)
			{
				return false;
			}
			if (activeSubZone.passCount == 0)
			{
				return false;
			}
		}
		return true;
	}

	public bool activitySubZoneCheckActPoint(uint iActivitySubZoneID, int iNowAP)
	{
		EventSubZoneRow data = DesignTableMgr.Instance.GetEventSubZoneData(iActivitySubZoneID);
		if (data == null)
		{
			return false;
		}

		if (iNowAP < data.costAp)
		{
			DLog.Warn("AP不足 : now(" + iNowAP + "), need(" + data.costAp + ")");
			return false;
		}

		return true;
	}

	public bool activitySubZoneCheckChallengeTimes(uint iZoneID, uint iSubZoneID)
	{
		EventSubZoneRow data = Main.Instance.activityDataMgr.GetActivityZoneData((int)iSubZoneID);
		if (data == null)
		{
			return false;
		}
		string strID = iZoneID + "_" + iSubZoneID;
		int tryCount = activitySubZoneMgr.GetActiveSubZone(strID).dailyPassCount;

		int activityZoneChallengeTimes = data.available_times;

		// An available_times of 0 means no daily limit. Otherwise, with a limit of 3, a
		// dailyPassCount of 2 passes and 3 fails.
		if (activityZoneChallengeTimes == 0)
		{
			return true;
		}

		if (tryCount < activityZoneChallengeTimes)
		{
			return true;
		}

		return false;
	}

	public bool activityCheckUserBagSpace()
	{
		bool cardEnough = PlayerData.instance.CheckCardLimitEnough();
		bool equipEnough = PlayerData.instance.CheckEquipmentLimitEnough();

		// Both the card limit and the equipment limit must have room.
		return (cardEnough && equipEnough);
	}

	public enum ACTIVITY_SELECT_ZONE_RESULT : int
	{
		RESULT_OK = 0,		// 成功
		RESULT_FAIL_PRE_ZONE_NOT_PASS = 1,		// 前置关卡未通过
		RESULT_FAIL_NO_ACT_POINT = 2,		// 没体力
		RESULT_FAIL_UNREACH_LEVEL = 3,		//未达到等级
		RESULT_FAIL_NO_FRIEND = 4,		//没有助战
        /// <summary>
        /// Returned when the zone is missing or its end time has been reached.
        /// </summary>
        RESULT_FAIL_ERROR_TIME = 5,
		RESULT_FAIL_NO_BAG_SPACE = 6,		//背包空间不足
        /// <summary>
        /// Returned when the daily pass count has reached the sub-zone's limit.
        /// </summary>
        RESULT_FAIL_NO_CHALLENGE_COUNT = 7,
	};
}
