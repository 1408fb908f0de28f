/*
 * Loads the JSON design tables the first time Instance is read and serves their rows by key. The
 * constructor parses designTable.json from Resources into one root object, then ReadTable turns
 * each named array into a dictionary keyed by a chosen field. Every Get method goes through Find,
 * which returns null for an absent or out-of-range id. If the file is missing, the error is logged
 * and an empty object takes its place, so every table is empty and every lookup gives null.
 * GetEffectShowParse also splits an effect's show string into step ids.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The design tables of Resources/designTable.json, one array per table, read on first use.
/// </summary>
public class DesignTableMgr
{
	private static DesignTableMgr _instance;

	public static DesignTableMgr Instance
	{
		get
		{
			// Created lazily, so the whole file is read and parsed on the first access to
			// Instance.
			if (_instance == null)
				_instance = new DesignTableMgr();
			return _instance;
		}
	}

	private JsonData _root;
	private Dictionary<int, CardRow> _cards;
	private Dictionary<int, SkillRow> _skills;
	private Dictionary<int, EffectRow> _effects;
	private Dictionary<int, CombinationRow> _combinations;
	private Dictionary<int, EventRow> _events;
	private Dictionary<int, EventInfoRow> _eventInfosByMainId;
	private Dictionary<int, EventSubZoneRow> _eventSubZones;
	private Dictionary<int, VipRuleRow> _vipRules;
	private Dictionary<int, OtherStrRow> _otherStrs;
	private Dictionary<int, PlayerLevelRow> _playerLevels;
	private Dictionary<int, ItemRow> _items;
	private Dictionary<int, EquipmentRow> _equipments;
	private Dictionary<int, DialogRow> _dialogs;

	private DesignTableMgr()
	{
		TextAsset asset = Resources.Load("designTable.json", typeof(TextAsset)) as TextAsset;
		if (asset != null)
		{
			_root = JsonMapper.ToObject(asset.text);
		}
		else
		{
			DLog.Error("DesignTableMgr: designTable.json not found.");
			// An empty object rather than null lets ReadTable pass its IsObject check and then
			// find no table, which gives empty dictionaries instead of exceptions.
			_root = new JsonData();
			_root.SetJsonType(JsonType.Object);
		}

		// Each table is keyed by its id field, except eventInfo, which is keyed by mainId, and
		// playerLevel, which is keyed by level.
		_cards = ReadTable<CardRow>("card", r => r.id);
		_skills = ReadTable<SkillRow>("skill", r => r.id);
		_effects = ReadTable<EffectRow>("effect", r => r.id);
		_combinations = ReadTable<CombinationRow>("combination", r => r.id);
		_events = ReadTable<EventRow>("event", r => r.id);
		_eventInfosByMainId = ReadTable<EventInfoRow>("eventInfo", r => r.mainId);
		_eventSubZones = ReadTable<EventSubZoneRow>("eventSubZone", r => r.id);
		_vipRules = ReadTable<VipRuleRow>("vipRule", r => r.id);
		_otherStrs = ReadTable<OtherStrRow>("otherStr", r => r.id);
		_playerLevels = ReadTable<PlayerLevelRow>("playerLevel", r => r.level);
		_items = ReadTable<ItemRow>("item", r => r.id);
		_equipments = ReadTable<EquipmentRow>("equipment", r => r.id);
		_dialogs = ReadTable<DialogRow>("dialog", r => r.id);
	}

	// The rows of one table; an absent table has none.
	private Dictionary<int, T> ReadTable<T>(string table, Func<T, int> key)
	{
		Dictionary<int, T> rows = new Dictionary<int, T>();
		if (!_root.IsObject || !_root.ContainsKey(table))
			return rows;
		// The array is written back to JSON and mapped to T[] by LitJson. A later row with the
		// same key replaces an earlier one.
		foreach (T row in JsonMapper.ToObject<T[]>(_root[table].ToJson()))
			rows[key(row)] = row;
		return rows;
	}

	private static T Find<T>(Dictionary<int, T> table, long id) where T : class
	{
		T row;
		// The id is a long so that both uint and int callers fit. A value outside int range cannot
		// be a key and gives null; for example, uint 3000000000 is above int.MaxValue.
		if (id < int.MinValue || id > int.MaxValue || !table.TryGetValue((int)id, out row))
			return null;
		return row;
	}

	public CardRow GetCardData(uint id)
	{
		return Find(_cards, id);
	}

	public SkillRow GetSkillData(uint id)
	{
		return Find(_skills, id);
	}

	public EffectRow GetEffectData(uint id)
	{
		return Find(_effects, id);
	}

	/// <summary>
	/// The effect's show steps, "a,b,c|d,e,f|g,h,i": three parts of three step effect ids, 0 for none.
	/// </summary>
	public gDefines.EffectPartAll GetEffectShowParse(uint id)
	{
		EffectRow row = GetEffectData(id);
		// Returns null for an unknown id or an empty show string.
		if (row == null || string.IsNullOrEmpty(row.show))
			return null;
		gDefines.EffectPartAll all = new gDefines.EffectPartAll();
		string[] parts = row.show.Split('|');
		for (int p = 0; p < parts.Length; ++p)
		{
			// With a show string of "1,2,3|4,5,6|0,0,0", parts[0] gets steps 1, 2 and 3, parts[1]
			// gets 4, 5 and 6, and parts[2] gets three zeros. A step that is not a number makes
			// int.Parse throw a FormatException.
			string[] steps = parts[p].Split(',');
			for (int s = 0; s < steps.Length; ++s)
				all.parts[p].steps[s].nID = int.Parse(steps[s]);
		}
		return all;
	}

	public CombinationRow GetCombinationData(uint id)
	{
		return Find(_combinations, id);
	}

	public EventRow GetEventData(int id)
	{
		return Find(_events, id);
	}

	public EventInfoRow GetEventInfoDataByMainID(int mainId)
	{
		return Find(_eventInfosByMainId, mainId);
	}

	public EventSubZoneRow GetEventSubZoneData(uint id)
	{
		return Find(_eventSubZones, id);
	}

	public VipRuleRow GetVipRuleStrData(uint vipLevel)
	{
		return Find(_vipRules, vipLevel);
	}

	public OtherStrRow GetOthersStrData(uint id)
	{
		return Find(_otherStrs, id);
	}

	/// <summary>
	/// Rows of the player-level table.
	/// </summary>
	public int GetPlayerInfoDataCount()
	{
		// Because the table is keyed by level, this counts distinct levels, and a repeated level
		// counts once.
		return _playerLevels.Count;
	}

	public ItemRow GetItemData(uint id)
	{
		return Find(_items, id);
	}

	public EquipmentRow GetEquipmentData(uint id)
	{
		return Find(_equipments, id);
	}

	/// <summary>
	/// Takes an int id, which Find always accepts as being in range.
	/// </summary>
	public DialogRow GetDialogData(int id)
	{
		return Find(_dialogs, id);
	}
}
