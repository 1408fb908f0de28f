using LitJson;
using System.Collections;
using System.Collections.Generic;
using EldaTor;
using UnityEngine;

/// <summary>
/// Handles the full card list. It replaces every card the player holds with the server's set.
/// </summary>
public class CardInfoReply : NetReplyBase
{
	public enum CardInfoReplyEnum
	{
		STATUS_SUCCESS
	}

	public CardInfoReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		// Only status 0 has an enum name. Any other value prints as its number in the message.
		CardInfoReply.CardInfoReplyEnum cardInfoReplyEnum = (CardInfoReply.CardInfoReplyEnum)((int)obj["status"]);
		if (cardInfoReplyEnum != CardInfoReply.CardInfoReplyEnum.STATUS_SUCCESS)
		{
			string msg = string.Empty;
			msg = "CardInfoReply" + DefConst.DefString.ErrorCode + cardInfoReplyEnum;
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, msg, new string[]
			{
				DefConst.DefString.Confirm
			}, null, null, 0);
		}
		else
		{
			JsonData jsonData = obj["0"];
			// The same "0" object serves as the JSON source and as a dictionary, so its keys can
			// be iterated. Key order follows the JSON.
			IDictionary dictionary = obj["0"];
			uint uID = 0u;
			uint cardID = 0u;
			int originalRare = 0;
			int nowRare = 0;
			int level = 0;
			int exp = 0;
			int hp = 0;
			int attack = 0;
			bool isLock = false;
			bool isInUse = false;
			int extraHp = 0;
			int extraAttack = 0;
			int skill = 0;
			int skillLevel = 0;
			int weapon = 0;
			int armor = 0;
			int accessory = 0;
			// All cards are cleared before adding, so the list exactly matches the reply. An empty
			// object leaves the player with no cards.
			PlayerData.instance.pcMgr.ClearAllPC();
			foreach (string key in dictionary.Keys)
			{
				JsonData cardJson = jsonData[key];
				uID = (uint)((int)cardJson["uid"]);
				cardID = (uint)((int)cardJson["cardId"]);
				originalRare = (int)cardJson["originalRarity"];
				nowRare = (int)cardJson["nowRarity"];
				level = (int)cardJson["level"];
				exp = (int)cardJson["exp"];
				hp = (int)cardJson["hp"];
				attack = (int)cardJson["attack"];
				isLock = ((int)cardJson["isLock"] != 0);
				isInUse = ((int)cardJson["isInUse"] != 0);
				extraHp = (int)cardJson["extraHp"];
				extraAttack = (int)cardJson["extraAt"];
				skill = (int)cardJson["skill2Id"];
				skillLevel = (int)cardJson["skill2Level"];
				weapon = (int)cardJson["weaponId"];
				armor = (int)cardJson["armorId"];
				accessory = (int)cardJson["accessoryId"];
				PC pc = new PC();
				pc.UID = uID;
				pc.CardID = cardID;
				pc.originalRare = originalRare;
				pc.nowRare = nowRare;
				pc.level = level;
				pc.exp = exp;
				pc.hp = hp;
				pc.attack = attack;
				pc.isLock = isLock;
				pc.isInUse = isInUse;
				pc.extraHp = extraHp;
				pc.extraAttack = extraAttack;
				pc.skill02 = skill;
				pc.skillLevel02 = skillLevel;
				pc.weapon = weapon;
				pc.armor = armor;
				pc.accessory = accessory;
				PlayerData.instance.pcMgr.AddPC(pc);
			}
			// Login completion is signalled before notifying, and only on success. On failure,
			// login completion is never signalled here.
			MainBaseBehaviour.procMgr.OnLoginReplyComplete("CardInfoReply complete");
			int id = 103;
			ArrayList arrayList = new ArrayList();
			arrayList.Add(obj);
			this.SubjectNotify((eSubjectKind)id, arrayList);
		}
	}
}
