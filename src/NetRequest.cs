using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Sends k=command&amp;p=params to the game server and hands its reply to NetReplyCollect.
/// </summary>
public class NetRequest
{
	public static NetRequest instance = new NetRequest();

	string GameServer
	{
		get
		{
			string gsrv = DevPrefsMgr.GetGsrv();
			return string.IsNullOrEmpty(gsrv) ? UjApplicationSetting.LoginPath : gsrv;
		}
	}

	void Send(eNetCmd cmd, JsonData p)
	{
		URLBuilder.Init(GameServer);
		URLBuilder.AddParam("k", (int)cmd);
		URLBuilder.AddParamEscape("p", p.ToJson());
		Main.Instance.StartCoroutine(WaitReply(new WWW(URLBuilder.URL)));
	}

	IEnumerator WaitReply(WWW www)
	{
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("NetRequest: " + www.url + ", error=" + www.error);
			yield break;
		}
		EldaTor.NetReplyCollect.OnNetReply(JsonMapper.ToObject(www.text));
	}

	public void requestCardInfo()
	{
		Send(eNetCmd.NC_CARD_INFO, JsonMapper.ToObject("{}"));
	}

	/// <summary>
	/// A card operation on the card with its material card UIDs; potentialType is the potential's kind, -1 for none.
	/// </summary>
	public void requestCardOperation(eNetCmd cmd, uint cardUid, int[] materials, int potentialType)
	{
		JsonData p = new JsonData();
		p["0"] = (int)cardUid;
		p["1"] = JsonMapper.ToObject(JsonMapper.ToJson(materials));
		p["2"] = potentialType;
		Send(cmd, p);
	}

	public void requestUseBackpackItem(uint itemID)
	{
		JsonData p = new JsonData();
		p["0"] = (int)itemID;
		Send(eNetCmd.NC_USE_BACKPACK_ITEM, p);
	}

	/// <summary>
	/// Equipment UID to the card UID that wears it, 0 to take it off.
	/// </summary>
	public void requestEquipWithEquipment(Dictionary<uint, uint> equipList)
	{
		JsonData p = JsonMapper.ToObject("{}");
		foreach (KeyValuePair<uint, uint> equip in equipList)
			p[equip.Key.ToString()] = (int)equip.Value;
		Send(eNetCmd.NC_EQUIP_WITH_EQUIPMENT, p);
	}

	/// <summary>
	/// Sells the equipment for the gold and bean its table row gives.
	/// </summary>
	public void requestSellEquipment(int equipmentUID)
	{
		Equipment equipment = PlayerData.instance.equipmentMgr.GetEquipment((uint)equipmentUID);
		JsonData p = new JsonData();
		p["0"] = equipmentUID;
		p["1"] = equipment.calculateEquipmentGold();
		p["2"] = equipment.calculateEquipmentBean();
		Send(eNetCmd.NC_SELL_EQUIPMENT, p);
	}

	public void requestUpgradeEquipment(uint equipmentUID)
	{
		JsonData p = new JsonData();
		p["0"] = (int)equipmentUID;
		p["1"] = (int)PlayerData.instance.equipmentMgr.GetEquipment(equipmentUID).level;
		Send(eNetCmd.NC_EQUIPMENT_UPGRADE, p);
	}

	public void requestUpdatePlayerCache()
	{
		Send(eNetCmd.NC_UPDATE_PLAYER_CACHE, JsonMapper.ToObject("{}"));
	}

	public void requestUpdateArenaDeckCache()
	{
		Send(eNetCmd.NC_UPDATE_ARENA_DECK_CACHE, JsonMapper.ToObject("{}"));
	}

	/// <summary>
	/// Reports the last finished tutorial step, with its extra data.
	/// </summary>
	public void requestBeginnerGuildStatus(string step, string data)
	{
		JsonData p = new JsonData();
		p["0"] = step;
		p["1"] = data;
		Send(eNetCmd.NC_UPDATE_EDUCATION_STEP, p);
	}
}
