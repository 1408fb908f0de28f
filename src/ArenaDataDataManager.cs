/*
 * Client-side cache for the arena. It holds the current challenge state (opponent, cost, win flag,
 * replay, rank, coins, reset times) plus four string-keyed dictionaries for opponents, ranking
 * rows, shop entries and battle history. The four collections share one pattern: Add inserts a new
 * entry or, for a known uid, replaces the stored object; Get returns null for unknown keys; the
 * list getters return new lists holding the same objects. The reset checks compare adjusted game
 * time with the stored reset timestamps, and the prize methods scale coin speed by the VIP table's
 * vip6 percentage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The constructor copies every deck entry. Entries are the same references, not copies.
/// </summary>
public class OpponentData
{
	public string uid;
	public string playerId;
	public string nickname;
	public int level;
	public int rank;
	public int amountPerHour;
	public DefenseDeckData[] defenseDeck;

	public OpponentData(string _uid, string _pid, string _nickname, int _level, int _rank, int _amountPerHour, DefenseDeckData[] defenseDeck)
	{
		this.uid = _uid;
		this.playerId = _pid;
		this.nickname = _nickname;
		this.level = _level;
		this.rank = _rank;
		this.amountPerHour = _amountPerHour;
		this.defenseDeck = new DefenseDeckData[defenseDeck.Length];
		for (var i = 0; i < defenseDeck.Length; i++)
		{
			this.defenseDeck[i] = defenseDeck[i];
		}
	}

	/// <summary>
	/// Nested type, so outside code names it OpponentData.DefenseDeckData.
	/// </summary>
	public class DefenseDeckData
	{
		public int id;
		public int rarity;
		public int level;

		public DefenseDeckData(int _id, int _rarity, int _level)
		{
			this.id = _id;
			this.rarity = _rarity;
			this.level = _level;
		}
	}
}

public class ArenaRankingData
{
	public string uid;
	public string pid;
	public string nickname;
	public int rank;
	public int coinPerHour;
	public int level;

	public ArenaRankingData(string _uid, string _pid, string _nickname, int _rank, int _coinPerHour, int _level)
	{
		this.uid = _uid;
		this.pid = _pid;
		this.nickname = _nickname;
		this.rank = _rank;
		this.coinPerHour = _coinPerHour;
		this.level = _level;
	}
}

public class ShopData
{
	public string uid;
	public int itemId;
	public int itemAmount;
	public int itemParam1;
	public int itemParam2;
	public int itemPrice;
	public bool buy;
	public Item itemData;
	/// <summary>
	/// Left at 0 by the constructor.
	/// </summary>
	public int indexKey;

	public ShopData(string _uid, int _itemId, int _itemAmount, int _itemParam1, int _itemParam2, int _price, bool _buy)
	{
		this.uid = _uid;
		this.itemId = _itemId;
		this.itemAmount = _itemAmount;
		this.itemParam1 = _itemParam1;
		this.itemParam2 = _itemParam2;
		this.itemPrice = _price;
		this.buy = _buy;
		// Each int is cast to uint before item creation, so in the default unchecked context a
		// negative value wraps, for example -1 becomes 4294967295. The item is created when the
		// ShopData is constructed.
		this.itemData = ItemManager.CreateItem((uint)(this.itemId), (uint)(this.itemAmount), (uint)(this.itemParam1), (uint)(this.itemParam2), null);

	}
}

public class InfoData
{
	public string uid;
	public string pid;
	public string opponentName;
	public int battleType;
	public int battleResult;
	public int myRank;
	public int opponentRank;
	public int time;
	public string replayId;

	/// <summary>
	/// The argument order differs from the field order: battleType comes before the player ID, so
	/// callers pass (uid, battleType, playerId, ...).
	/// </summary>
	public InfoData(string _uid, int _battleType, string _playerId, string _opponentName, int _battleResult, int _myRank, int _opponentRank, int _time, string _replayId)
	{
		this.uid = _uid;
		this.pid = _playerId;
		this.battleType = _battleType;
		this.opponentName = _opponentName;
		this.battleResult = _battleResult;
		this.myRank = _myRank;
		this.opponentRank = _opponentRank;
		this.time = _time;
		this.replayId = _replayId;
	}
}

public class ArenaDataDataManager
{
	private string _nowChallengeOpponentUID;
	public string NowChallengeOpponentUID
	{
		get { return this._nowChallengeOpponentUID; }
		set { this._nowChallengeOpponentUID = value; }
	}

	/// <summary>
	/// Defaults to true until a result is assigned.
	/// </summary>
	private bool _isArenaWin = true;
	public bool IsArenaWin
	{
		get { return this._isArenaWin; }
		set { this._isArenaWin = value; }
	}

	private int _nowChallengeCost;
	public int NowChallengeCost
	{
		get { return this._nowChallengeCost; }
		set { this._nowChallengeCost = value; }
	}

	private string _nowReplayInfoUID;
	public string NowReplayInfoUID
	{
		get { return this._nowReplayInfoUID; }
		set { this._nowReplayInfoUID = value; }
	}

	private int _playerRank;
	public int PlayerRank
	{
		get { return this._playerRank; }
		set { this._playerRank = value; }
	}

	private int _playerCoinAmount;
	public int PlayerCoinAmount
	{
		get { return this._playerCoinAmount; }
		set { this._playerCoinAmount = value; }
	}

	private int _playerCoinProduceSpeed;
	public int playerCoinProduceSpeed
	{
		get { return this._playerCoinProduceSpeed; }
		set { this._playerCoinProduceSpeed = value; }
	}
	
	private bool _hasNewHistory;
	public bool HasNewHistory
	{
		get { return this._hasNewHistory; }
		set { this._hasNewHistory = value; }
	}
	
	private int _challengeCount;
	public int ChallengeCount
	{
		get { return this._challengeCount; }
		set { this._challengeCount = value; }
	}
	
	private int _opponentResetTime;
	/// <summary>
	/// Has no getter; the value is read only by CheckOpponentReload.
	/// </summary>
	public int OpponentResetTime
	{
		set { this._opponentResetTime = value; }
	}
	
	private int _storeResetTime;
	public int StoreResetTime
	{
		get { return this._storeResetTime; }
		set { this._storeResetTime = value; }
	}
	
	private int _storeRefreshCount;
	public int StoreRefreshCount
	{
		get { return this._storeRefreshCount; }
		set { this._storeRefreshCount = value; }
	}

	private Dictionary<string, OpponentData> _OpponentList = new Dictionary<string, OpponentData>();
	private Dictionary<string, ArenaRankingData> _RankDataList = new Dictionary<string, ArenaRankingData>();
	private Dictionary<string, ShopData> _ShopDataList = new Dictionary<string, ShopData>();
	private Dictionary<string, InfoData> _InfoDataList = new Dictionary<string, InfoData>();

	public bool CheckOpponentReload()
	{
		// True once adjusted game time reaches the reset timestamp. While the field is at its
		// default of 0, any non-negative time gives true.
		var nowTimeStamp = EldaTor.GameTime.instance.getAdjustTime();
		if (nowTimeStamp < _opponentResetTime)
		{
			return false;
		}

		return true;
	}

	public bool CheckShopReload()
	{
		// Same rule as CheckOpponentReload, applied to the store reset time.
		var nowTimeStamp = EldaTor.GameTime.instance.getAdjustTime();
		if (nowTimeStamp < _storeResetTime)
		{
			return false;
		}

		return true;
	}

	public void AddOpponentData(OpponentData opponentData)
	{
		if (opponentData == null)
			return;

		OpponentData tmpOpponentData = GetOpponentData(opponentData.uid);
		if (tmpOpponentData != null)
		{
			UpdateOpponentData(opponentData.uid, opponentData);
			return;
		}

		_OpponentList.Add(opponentData.uid, opponentData);
	}

	public void UpdateOpponentData(string ID, OpponentData opponentData)
	{
		if (opponentData == null)
			return;

		// Replaces the whole object through the indexer. An ID not yet present is added, and the
		// ID need not match opponentData.uid.
		_OpponentList[ID] = opponentData;
	}

	public OpponentData GetOpponentData(string ID)
	{
		if (!_OpponentList.ContainsKey(ID))
			return null;

		return _OpponentList[ID];
	}

	public bool RemoveOpponentData(string ID)
	{
		if (!_OpponentList.ContainsKey(ID))
			return false;

		_OpponentList.Remove(ID);
		return true;
	}

	public void ClearAllOpponentData()
	{
		_OpponentList.Clear();
	}



	public List<OpponentData> GetOpponentList()
	{
		// A new list on each call. Changing the list does not touch the dictionary, but its
		// elements are the stored objects.
		List<OpponentData> tmpList = new List<OpponentData>();

		foreach (KeyValuePair<string, OpponentData> kvp in _OpponentList)
		{
			tmpList.Add(kvp.Value);
		}
		
		return tmpList;
	}



	public void AddArenaRankData(ArenaRankingData rankData)
	{
		if (rankData == null)
			return;

		ArenaRankingData tmpRankData = GetArenaRankData(rankData.uid);
		if (tmpRankData != null)
		{
			UpdateArenaRankData(rankData.uid, rankData);
			return;
		}

		_RankDataList.Add(rankData.uid, rankData);
	}

	public void UpdateArenaRankData(string ID, ArenaRankingData rankData)
	{
		if (rankData == null)
			return;

		// Same replace-or-insert rule as UpdateOpponentData.
		_RankDataList[ID] = rankData;
	}

	public ArenaRankingData GetArenaRankData(string ID)
	{
		if (!_RankDataList.ContainsKey(ID))
			return null;

		return _RankDataList[ID];
	}

	public bool RemoveArenaRankData(string ID)
	{
		if (!_RankDataList.ContainsKey(ID))
			return false;

		_RankDataList.Remove(ID);
		return true;
	}

	public void ClearAllArenaRankData()
	{
		_RankDataList.Clear();
	}



	public List<ArenaRankingData> GetArenaRankList()
	{
		List<ArenaRankingData> tmpList = new List<ArenaRankingData>();

		foreach (KeyValuePair<string, ArenaRankingData> kvp in _RankDataList)
		{
			tmpList.Add(kvp.Value);
		}
		
		return tmpList;
	}



	public void AddShopData(ShopData shopData)
	{
		if (shopData == null)
			return;

		ShopData tmpShopData = GetShopData(shopData.uid);
		if (tmpShopData != null)
		{
			UpdateShopData(shopData.uid, shopData);
			return;
		}

		_ShopDataList.Add(shopData.uid, shopData);
	}

	public void UpdateShopData(string ID, ShopData shopData)
	{
		if (shopData == null)
			return;

		// Same replace-or-insert rule as UpdateOpponentData.
		_ShopDataList[ID] = shopData;
	}

	public ShopData GetShopData(string ID)
	{
		if (!_ShopDataList.ContainsKey(ID))
			return null;

		return _ShopDataList[ID];
	}

	public bool RemoveShopData(string ID)
	{
		if (!_ShopDataList.ContainsKey(ID))
			return false;

		_ShopDataList.Remove(ID);
		return true;
	}

	public void ClearAllShopData()
	{
		_ShopDataList.Clear();
	}



	public List<ShopData> GetStoreList()
	{
		List<ShopData> tmpList = new List<ShopData>();

		foreach (KeyValuePair<string, ShopData> kvp in _ShopDataList)
		{
			tmpList.Add(kvp.Value);
		}
        
		return tmpList;
	}


	

	public void AddInfoData(InfoData infoData)
	{
		if (infoData == null)
			return;

		InfoData tmpInfoData = GetInfoData(infoData.uid);
		if (tmpInfoData != null)
		{
			UpdateInfoData(infoData.uid, infoData);
			return;
		}

		_InfoDataList.Add(infoData.uid, infoData);
	}

	public void UpdateInfoData(string ID, InfoData infoData)
	{
		if (infoData == null)
			return;

		// Same replace-or-insert rule as UpdateOpponentData.
		_InfoDataList[ID] = infoData;
	}

	public InfoData GetInfoData(string ID)
	{
		if (!_InfoDataList.ContainsKey(ID))
			return null;

		return _InfoDataList[ID];
	}

	public bool RemoveInfoData(string ID)
	{
		if (!_InfoDataList.ContainsKey(ID))
			return false;

		_InfoDataList.Remove(ID);
		return true;
	}

	public void ClearAllInfoData()
	{
		_InfoDataList.Clear();
	}



	public List<InfoData> GetInfoList()
	{
		List<InfoData> tmpList = new List<InfoData>();

		foreach (KeyValuePair<string, InfoData> kvp in _InfoDataList)
		{
			tmpList.Add(kvp.Value);
		}
		return tmpList;
	}



	public int CalculateChallengePrize(int coinSpeed, bool isWin, int vipLevel = 0)
	{
		// A win doubles the prize. With vipLevel 0, the prize is coinSpeed times 1 or 2, so 100 on
		// a win gives 200.
		var winMultiplier = isWin ? 2 : 1;
		if (vipLevel == 0)
		{
			return System.Convert.ToInt32(coinSpeed * 1 * winMultiplier);
		}
		else
		{
			// A non-zero vipLevel only selects this branch; the bonus row is read for
			// PlayerData.instance.vipLevel. vip6 is a percentage: with vip6 50 and coinSpeed 100,
			// a win gives 100 * 1.5 * 2 = 300.
			var tableVipRule = DesignTableMgr.Instance.GetVipRuleStrData((uint)(PlayerData.instance.vipLevel));
			float vip6Value = tableVipRule.vip6;
			float vip6Percentage = vip6Value / 100f;
			float vip6ValueBonus = 1f + vip6Percentage;
			DLog.Debug("Use (int)Value=> " + (int)(coinSpeed * vip6ValueBonus * winMultiplier));
			DLog.Debug("Use System.Convert.ToInt32(Value)=> " + System.Convert.ToInt32(coinSpeed * vip6ValueBonus * winMultiplier));
			// The cast truncates toward zero, so 99.9 becomes 99. The two log lines show this
			// result next to Convert.ToInt32, which rounds to the nearest integer.
			return (int)(coinSpeed * vip6ValueBonus * winMultiplier);
		}
	}

	public int CalculateVipBonus(int coinSpeed)
	{
		var tableVipRule = DesignTableMgr.Instance.GetVipRuleStrData((uint)(PlayerData.instance.vipLevel));
		float vip6Value = tableVipRule.vip6;
		float vip6Percentage = vip6Value / 100f;

		// Returns only the bonus part: coinSpeed 3 with vip6 50 gives 1.5, truncated to 1.
		return (int)(coinSpeed * vip6Percentage);
	}
}
