/*
 * Tests the managers that hold equipment, backpack items, banners, arena lists and event zones.
 * The equipment, backpack and banner managers are plain objects. The arena prize checks change the
 * shared PlayerData vip level and restore it. The zone tests run in the started game and clear the
 * shared ActivityZoneManager before and after. Zone times are compared with GameTime's adjusted
 * clock, and the end times of new active zones with its device timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EldaTor;
using Xunit;
using Result = ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT;

public class InventoryTests
{
	/// <summary>
	/// Empties all four zone lists, so each zone test starts and ends with no zones.
	/// </summary>
	static void Clear(ActivityZoneManager zones)
	{
		zones.ClearAllActiveZone();
		zones.ClearAllNoticeZone();
		zones.ClearAllActiveSubZone();
		zones.ClearAllRecordEventSubZone();
	}

	[Fact]
	public void EquipmentSortsByPositionRarityLevelAndIdAndKeepsUidsUnique()
	{
		EquipmentManager mgr = new EquipmentManager();
		// UID, position, rarity, level, equipmentID
		uint[,] rows = { { 1, 2, 5, 9, 1 }, { 2, 1, 3, 9, 5 }, { 3, 1, 5, 1, 9 }, { 4, 1, 5, 4, 9 }, { 5, 1, 5, 4, 2 } };
		for (int i = 0; i < rows.GetLength(0); ++i)
			mgr.AddEquipment(new Equipment { UID = rows[i, 0], position = rows[i, 1], rarity = (int)rows[i, 2], level = rows[i, 3], equipmentID = rows[i, 4] });
		// Within position 1, the order is rarity descending, then level descending, then id
		// ascending. UID 5 (rarity 5, level 4, id 2) comes before UID 4 (id 9), which comes before
		// UID 3 (level 1) and UID 2 (rarity 3). UID 1, at position 2, comes last.
		Assert.Equal(new uint[] { 5, 4, 3, 2, 1 }, mgr.GetEquipmentList().Select(e => e.UID));

		Equipment held = mgr.GetEquipment(3);
		// Adding a UID that is already held is ignored, so the first object stays.
		mgr.AddEquipment(new Equipment { UID = 3, position = 0 });
		Assert.Same(held, mgr.GetEquipment(3));
		Equipment upgraded = new Equipment { UID = 3, position = 1, rarity = 5, level = 7, equipmentID = 9 };
		// UpdateEquipment replaces the held object and sorts again. An unknown UID is not added.
		mgr.UpdateEquipment(upgraded);
		mgr.UpdateEquipment(new Equipment { UID = 42 });
		Assert.Same(upgraded, mgr.GetEquipment(3));
		Assert.Null(mgr.GetEquipment(42));
		// Level 7 now puts UID 3 ahead of the level-4 items.
		Assert.Equal(new uint[] { 3, 5, 4, 2, 1 }, mgr.GetEquipmentList().Select(e => e.UID));
	}

	[Fact]
	public void BackpackSortsByTypeThenIdAndAnAmountOfZeroRemoves()
	{
		BackpackManager bag = new BackpackManager();
		foreach (uint id in new uint[] { 2, 3004, 1, 3001 })
			bag.AddItem(ItemManager.CreateItem(id, 5, 0, 0, null));
		// Items sort first by type, which places 3001 and 3004 before 1 and 2, then by id
		// ascending.
		Assert.Equal(new uint[] { 3001, 3004, 1, 2 }, bag.getBackpackList().Select(i => i.ID));

		Item held = bag.GetItem(3004);
		// Adding an id that is already held changes that item's amount in place instead of adding
		// a second entry.
		bag.AddItem(ItemManager.CreateItem(3004, 9, 0, 0, null));
		Assert.Same(held, bag.GetItem(3004));
		Assert.Equal(9u, held.amount);
		// An update with amount 0 removes the item.
		bag.UpdateItem(1, ItemManager.CreateItem(1, 0, 0, 0, null));
		Assert.Equal(new uint[] { 3001, 3004, 2 }, bag.getBackpackList().Select(i => i.ID));
	}

	[Fact]
	public void BannerKeepsTheFirstArrivalOfAnIdAndRemovesItOnce()
	{
		BannerDataManager banners = new BannerDataManager();
		BannerData first = new BannerData("a", "a.png", "http://a");
		banners.AddBannerData(first);
		// A later banner with the same id is dropped, and the first one keeps its file and link.
		banners.AddBannerData(new BannerData("a", "b.png", "http://b"));
		banners.AddBannerData(new BannerData("c", "c.png", "http://c"));
		Assert.Equal(2, banners.Count);
		Assert.Same(first, banners.GetBannerData("a"));
		Assert.Equal(new[] { "a.png", "http://a" }, new[] { first.filename, first.link });
		// Removal returns true only while the id is present.
		Assert.True(banners.RemoveBannerData("a"));
		Assert.False(banners.RemoveBannerData("a"));
		Assert.Equal(new[] { "c" }, banners.getBannerList().Select(b => b.id));
	}

	[Fact]
	public void ArenaReplacesByUidReloadsAtTheResetTimeAndTruncatesVipPrizes()
	{
		ArenaDataDataManager arena = new ArenaDataDataManager();
		OpponentData.DefenseDeckData[] deck = new OpponentData.DefenseDeckData[6];
		OpponentData opponent = new OpponentData("u", "p2", "b", 2, 2, 20, deck);
		// Each arena list keeps one entry per UID, and the later add replaces the earlier one.
		arena.AddOpponentData(new OpponentData("u", "p1", "a", 1, 1, 10, deck));
		arena.AddOpponentData(opponent);
		ArenaRankingData rank = new ArenaRankingData("u", "p2", "b", 2, 20, 2);
		arena.AddArenaRankData(new ArenaRankingData("u", "p1", "a", 1, 10, 1));
		arena.AddArenaRankData(rank);
		ShopData shop = new ShopData("u", 3002, 1, 0, 0, 300, true);
		arena.AddShopData(new ShopData("u", 3001, 1, 0, 0, 100, false));
		arena.AddShopData(shop);
		InfoData info = new InfoData("u", 2, "p2", "b", 0, 3, 4, 200, "r2");
		arena.AddInfoData(new InfoData("u", 1, "p1", "a", 1, 1, 2, 100, "r1"));
		arena.AddInfoData(info);
		Assert.Same(opponent, arena.GetOpponentList().Single());
		Assert.Same(rank, arena.GetArenaRankList().Single());
		Assert.Same(shop, arena.GetStoreList().Single());
		Assert.Same(info, arena.GetInfoList().Single());
		// The constructor keeps the deck length it is given: seven slots keep the seventh entry,
		// and five slots stay five.
		OpponentData.DefenseDeckData[] seven = new OpponentData.DefenseDeckData[7];
		seven[6] = new OpponentData.DefenseDeckData(7, 1, 1);
		Assert.Same(seven[6], new OpponentData("u", "p3", "c", 3, 3, 30, seven).defenseDeck[6]);
		Assert.Equal(5, new OpponentData("u", "p3", "c", 3, 3, 30, new OpponentData.DefenseDeckData[5]).defenseDeck.Length);

		int now = GameTime.instance.getAdjustTime();
		arena.OpponentResetTime = now + 600;
		arena.StoreResetTime = now + 600;
		// A reload is due only once the reset time is reached. A time 600 seconds ahead gives
		// false, and a time equal to now gives true.
		Assert.Equal(new[] { false, false }, new[] { arena.CheckOpponentReload(), arena.CheckShopReload() });
		arena.OpponentResetTime = now;
		arena.StoreResetTime = now;
		Assert.Equal(new[] { true, true }, new[] { arena.CheckOpponentReload(), arena.CheckShopReload() });

		int vip = PlayerData.instance.vipLevel;
		try
		{
			PlayerData.instance.vipLevel = 3; // vip6 50
			// CalculateVipBonus(33) is 16, and 33 + 16 = 49 with 1 as the last argument. At level
			// 1 the bonus on 25 is 2, and 25 + 2 = 27. Both bonuses equal the percents in the
			// comments rounded down: 33 × 50% = 16.5 and 25 × 10% = 2.5.
			Assert.Equal(200, arena.CalculateChallengePrize(100, true));
			Assert.Equal(33, arena.CalculateChallengePrize(33, false));
			Assert.Equal(49, arena.CalculateChallengePrize(33, false, 1));
			Assert.Equal(99, arena.CalculateChallengePrize(33, true, 3));
			Assert.Equal(16, arena.CalculateVipBonus(33));
			PlayerData.instance.vipLevel = 1; // vip6 10
			Assert.Equal(27, arena.CalculateChallengePrize(25, false, 1));
			Assert.Equal(2, arena.CalculateVipBonus(25));
		}
		finally
		{
			// The vip level is shared singleton state, so it is restored for the other tests.
			PlayerData.instance.vipLevel = vip;
		}
	}

	[Fact]
	public void EndedNoticesBecomeActiveZonesWithTheirSubZonesAndEndedZonesDrop()
	{
		// The started game is needed for the design tables and the zone manager.
		Host.StartGame();
		ActivityZoneManager zones = PlayerData.instance.activityZoneMgr;
		EventInfoRow info = DesignTableMgr.Instance.GetEventInfoDataByMainID(1);
		Clear(zones);
		try
		{
			// The event row's param lists the sub-zone ids, here with a trailing comma. It is set
			// back to "11,12" in finally.
			info.param = "11,12,";
			int now = GameTime.instance.getAdjustTime();
			zones.AddActiveZone(new ActiveZone { ID = 0, mainZoneID = 99, endLongTime = now + 1000 });
			zones.AddNoticeZone(new NoticeZone { ID = 0, mainZoneID = 1, endLongTime = now - 10 });
			zones.AddNoticeZone(new NoticeZone { ID = 1, mainZoneID = 2, endLongTime = now + 1000 });
			zones.AddNoticeZone(new NoticeZone { ID = 2, mainZoneID = 2, endLongTime = now - 20 });
			// Notices past their end become active zones: main zone 1, and the ended notice of
			// main zone 2. The open notice for zone 2 stays.
			zones.CheckNoticeZoneState();

			Assert.Equal(1, zones.GetNoticeZoneLength());
			Assert.Equal(now + 1000, zones.GetNoticeZone(0).endLongTime);
			ActiveZone first = zones.GetActiveZoneByMainID(1);
			ActiveZone second = zones.GetActiveZoneByMainID(2);
			// The new active zones take IDs after the existing zone 0, and each starts at the time
			// its notice ended.
			Assert.Equal(new[] { 1, 2, now - 10, now - 20 }, new[] { first.ID, second.ID, first.startLongTime, second.startLongTime });
			int device = GameTime.instance.getNowTimeStamp();
			// End times are counted from the device clock: 48 hours for zone 1 and 24 hours for
			// zone 2, with five seconds of slack.
			Assert.InRange(first.endLongTime, device + 48 * 3600 - 5, device + 48 * 3600);
			Assert.InRange(second.endLongTime, device + 24 * 3600 - 5, device + 24 * 3600);
			// Sub-zones are keyed "mainID_subID". Zone 1's keys use the ids from the param set
			// above.
			foreach (string key in new[] { "1_11", "1_12", "2_21", "2_22" })
				Assert.Equal(int.Parse(key.Substring(2)), zones.GetActiveSubZone(key).subZoneID);

			zones.GetActiveZoneByMainID(99).endLongTime = now;
			// An active zone whose end equals now is dropped, and the remaining zones are
			// renumbered from 0 in their order.
			zones.CheckActiveZoneState();
			Assert.Equal(2, zones.GetActiveZoneLength());
			Assert.Null(zones.GetActiveZoneByMainID(99));
			Assert.Equal(new[] { 0, 1 }, new[] { first.ID, second.ID });
			Assert.Same(first, zones.GetActiveZone(0));
		}
		finally
		{
			info.param = "11,12";
			Clear(zones);
		}
	}

	[Fact]
	public void SubZoneSelectionReportsEachFailureInItsOrder()
	{
		Host.StartGame();
		PlayerData p = PlayerData.instance;
		ActivityZoneManager zones = p.activityZoneMgr;
		int ep = p.ep, cardLimit = p.cardLimit, equipmentLimit = p.equipmentLimit;
		Clear(zones);
		try
		{
			// Zone 2 ends now, which is why the last check reports an error time until its end
			// moves forward.
			int now = GameTime.instance.getNowTimeStamp();
			ActiveZone zone = new ActiveZone { ID = 0, mainZoneID = 2, endLongTime = now };
			zones.AddActiveZone(zone);
			zones.AddActiveZone(new ActiveZone { ID = 1, mainZoneID = 1, endLongTime = now + 1000 });
			zones.AddActiveSubZone("2_21", new ActiveSubZone { subZoneID = 21 });
			zones.AddActiveSubZone("2_22", new ActiveSubZone { subZoneID = 22, dailyPassCount = 1 });
			zones.AddActiveSubZone("1_11", new ActiveSubZone { subZoneID = 11, dailyPassCount = 99 });
			p.ep = 14;
			// Limits equal to the current counts leave no bag space.
			p.cardLimit = p.pcMgr.GetPCCount();
			p.equipmentLimit = p.equipmentMgr.GetEquipmentCount();
			ActivityZoneDataController controller = new ActivityZoneDataController();

			// Sub-zone 22 needs 21 passed, allows 1 try a day and costs 15 points; each fix lets the next check speak.
			Action[] fixes =
			{
				() => zones.AddPassCount("2_21"),
				() => zones.GetActiveSubZone("2_22").dailyPassCount = 0,
				() => p.ep = 15,
				() => p.cardLimit = p.pcMgr.GetPCCount() + 1,
				() => p.equipmentLimit = p.equipmentMgr.GetEquipmentCount() + 1,
				() => zone.endLongTime = now + 1000,
			};
			// One result is taken before any change and one after each step, so each result shows
			// the first check that still fails, in order.
			List<Result> results = new List<Result> { controller.onSelectActivitySubZone(2, 22) };
			foreach (Action fix in fixes)
			{
				fix();
				results.Add(controller.onSelectActivitySubZone(2, 22));
			}
			// Both bag-space steps report NO_BAG_SPACE: after the card limit is raised, the
			// equipment limit still blocks, so cards and equipment are checked separately.
			Assert.Equal(new[] { Result.RESULT_FAIL_PRE_ZONE_NOT_PASS, Result.RESULT_FAIL_NO_CHALLENGE_COUNT, Result.RESULT_FAIL_NO_ACT_POINT,
				Result.RESULT_FAIL_NO_BAG_SPACE, Result.RESULT_FAIL_NO_BAG_SPACE, Result.RESULT_FAIL_ERROR_TIME, Result.RESULT_OK }, results);
			// Sub-zone 11: no pre-zone ("0") and no daily limit (0).
			Assert.Equal(Result.RESULT_OK, controller.onSelectActivitySubZone(1, 11));
		}
		finally
		{
			// The player's values are shared state and are put back for the other tests.
			p.ep = ep;
			p.cardLimit = cardLimit;
			p.equipmentLimit = equipmentLimit;
			Clear(zones);
		}
	}
}
