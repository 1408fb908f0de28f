/*
 * Holds the logged-in player's stats and one manager per kind of holding, shared through the
 * static instance. Login copies the tutorial fields here, and SetFackInfo sets gold, bean, both
 * limits, level and exp in one call.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The logged-in player's state and the managers of what the player holds.
/// </summary>
public class PlayerData
{
	public static PlayerData instance = new PlayerData();

	public int gold;
	public int bean;
	public int ep;
	public int epLastUpdate;
	public int level = 1;
	public int exp;
	public int vipLevel;
	public string nickName = string.Empty;
	public int beginnerGuideStatus;
	public int characterOption;
	public int firstGachaEducation;
	public int cardLimit = 100;
	public int equipmentLimit = 100;
	public DateTime nextUpdateDailyRecordRequestTime;
	/// <summary>
	/// Card ids seen so far; PCManager.AddPC adds each new id once.
	/// </summary>
	public List<int> CardCollectionList = new List<int>();

	public PCManager pcMgr = new PCManager();
	public DeckManager deckMgr = new DeckManager();
	public EducationManager educationMgr = new EducationManager();
	public BackpackManager backpackMgr = new BackpackManager();
	public EquipmentManager equipmentMgr = new EquipmentManager();
	public ActivityZoneManager activityZoneMgr = new ActivityZoneManager();
	public AchievementManager achievementMgr = new AchievementManager();
	public StoreDataManager storeDataManager = new StoreDataManager();

	/// <summary>
	/// The stand-in stats the tutorial plays with before the server's are known.
	/// </summary>
	public void SetFackInfo(int fakeGold, int fakeBean, int fakeCardLimit, int fakeEquipmentLimit, int fakeLevel, int fakeExp)
	{
		gold = fakeGold;
		bean = fakeBean;
		cardLimit = fakeCardLimit;
		equipmentLimit = fakeEquipmentLimit;
		level = fakeLevel;
		exp = fakeExp;
	}

	public bool CheckCardLimitEnough()
	{
		// True while one more card fits: with cardLimit 100, 99 cards give true and 100 give
		// false.
		return pcMgr.GetPCCount() < cardLimit;
	}

	public bool CheckEquipmentLimitEnough()
	{
		// The same rule for equipment against equipmentLimit.
		return equipmentMgr.GetEquipmentCount() < equipmentLimit;
	}
}
