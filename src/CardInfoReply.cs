/*
 * Loads the player's card collection. A nonzero status shows an error box. Status 0 empties
 * PlayerData.instance.pcMgr and adds one PC per entry under the "0" key. It then reports this
 * login step complete to procMgr and publishes the raw reply JSON as ON_CARD_INFO_REPLY.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using EldaTor;
using UnityEngine;

public class CardInfoReply : NetReplyBase
{
	/// <summary>
	/// Only success is named, with value 0; any other status casts to an unnamed value.
	/// </summary>
	public enum CardInfoReplyEnum
	{
		STATUS_SUCCESS
	}

	public CardInfoReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		CardInfoReply.CardInfoReplyEnum cardInfoReplyEnum = (CardInfoReply.CardInfoReplyEnum)((int)obj["status"]);
		if (cardInfoReplyEnum != CardInfoReply.CardInfoReplyEnum.STATUS_SUCCESS)
		{
			string msg = string.Empty;
			// An unnamed enum value prints as its number, so status 7 yields "CardInfoReply" +
			// ErrorCode + "7".
			msg = "CardInfoReply" + DefConst.DefString.ErrorCode + cardInfoReplyEnum;
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, msg, new string[]
			{
				DefConst.DefString.Confirm
			}, null, null, 0);
		}
		else
		{
			JsonData cardsJson = obj["0"];
			// The same "0" node is used twice: as an IDictionary to enumerate its keys, and as
			// JsonData to read each card by key.
			IDictionary cardDict = obj["0"];
			// Runs before any AddPC call, so the clear never removes cards from this reply.
			PlayerData.instance.pcMgr.ClearAllPC();
			foreach (string key in cardDict.Keys)
			{
				JsonData cardJson = cardsJson[key];
				PC pc = new PC();
				pc.UID = (uint)((int)cardJson["uid"]);
				pc.CardID = (uint)((int)cardJson["cardId"]);
				pc.originalRare = (int)cardJson["originalRarity"];
				pc.nowRare = (int)cardJson["nowRarity"];
				pc.level = (int)cardJson["level"];
				pc.exp = (int)cardJson["exp"];
				pc.hp = (int)cardJson["hp"];
				pc.attack = (int)cardJson["attack"];
				// Flags arrive as integers, and any nonzero value counts as true.
				pc.isLock = ((int)cardJson["isLock"] != 0);
				pc.isInUse = ((int)cardJson["isInUse"] != 0);
				pc.extraHp = (int)cardJson["extraHp"];
				pc.extraAttack = (int)cardJson["extraAt"];
				pc.skill02 = (int)cardJson["skill2Id"];
				pc.skillLevel02 = (int)cardJson["skill2Level"];
				pc.weapon = (int)cardJson["weaponId"];
				pc.armor = (int)cardJson["armorId"];
				pc.accessory = (int)cardJson["accessoryId"];
				PlayerData.instance.pcMgr.AddPC(pc);
			}
			// Reached only after every card has been added; the notification then carries the
			// whole reply rather than the parsed cards.
			MainBaseBehaviour.procMgr.OnLoginReplyComplete("CardInfoReply complete");
			ArrayList arrayList = new ArrayList();
			arrayList.Add(obj);
			this.SubjectNotify(eSubjectKind.ON_CARD_INFO_REPLY, arrayList);
		}
	}
}
