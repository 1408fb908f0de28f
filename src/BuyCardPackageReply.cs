/*
 * Handles the server reply to buying a card package. A nonzero status shows a one-button message
 * box and stops there. Status 0 rebuilds the purchased card list and the optional bonus card from
 * the JSON. afterClick then packs them into a three-item ArrayList and publishes it as
 * ON_BUY_CARD_PACKAGE_REPLY. The loading circle is hidden first on both paths.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using EldaTor;
using UnityEngine;

public class BuyCardPackageReply : NetReplyBase
{
	/// <summary>
	/// Null when bonusCard has no cardStruct; bonusCardExpiredTime is read only alongside it and
	/// otherwise stays 0.
	/// </summary>
	private PC bonusCardPC;
	private int bonusCardExpiredTime;
	/// <summary>
	/// One list instance is reused for every reply. It is cleared at the start of each successful
	/// parse, and subscribers receive this same reference, so its contents change when the next
	/// reply arrives.
	/// </summary>
	private List<PC> cardPCList = new List<PC>();

	
	public BuyCardPackageReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		int status = (int)obj["status"];
		if (status != 0)
		{
			string msg = string.Empty;
			// 337003 selects defaultStr0557 and 337008 selects GoldNotEnough; any other code shows
			// ErrorCode followed by the number, so 12345 gives ErrorCode + "12345".
			if (status == 337003)
			{
				msg = DefConst.DefString.defaultStr0557;
			}
			else if (status != 337008)
			{
				msg = DefConst.DefString.ErrorCode + status;
			}
			else
			{
				msg = DefConst.DefString.GoldNotEnough;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, new string[]
			{
				DefConst.DefString.Confirm
			}, null, null, 0);
		}
		else
		{
			JsonData cardList = obj["cardList"];
			this.cardPCList.Clear();
			// Reset here so a reply without a bonus card never publishes the previous reply's
			// expiry.
			this.bonusCardExpiredTime = 0;
			for (int i = 0; i < cardList.Count; i++)
			{
				// Entries are looked up by string keys, so with Count 3 the loop reads keys "0",
				// "1" and "2". A missing or non-integer field makes the read throw, and then
				// nothing is published.
				JsonData cardJson = cardList[i.ToString()];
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
				this.cardPCList.Add(pc);
			}
			JsonData bonusCard = obj["bonusCard"];
			if (bonusCard.ContainsKey("cardStruct"))
			{
				JsonData bonusCardJson = bonusCard["cardStruct"];
				this.bonusCardPC = new PC();
				this.bonusCardPC.UID = (uint)((int)bonusCardJson["uid"]);
				this.bonusCardPC.CardID = (uint)((int)bonusCardJson["cardId"]);
				this.bonusCardPC.originalRare = (int)bonusCardJson["originalRarity"];
				this.bonusCardPC.nowRare = (int)bonusCardJson["nowRarity"];
				this.bonusCardPC.level = (int)bonusCardJson["level"];
				this.bonusCardPC.exp = (int)bonusCardJson["exp"];
				this.bonusCardPC.hp = (int)bonusCardJson["hp"];
				this.bonusCardPC.attack = (int)bonusCardJson["attack"];
				this.bonusCardPC.isLock = ((int)bonusCardJson["isLock"] != 0);
				this.bonusCardPC.isInUse = ((int)bonusCardJson["isInUse"] != 0);
				this.bonusCardPC.extraHp = (int)bonusCardJson["extraHp"];
				this.bonusCardPC.extraAttack = (int)bonusCardJson["extraAt"];
				this.bonusCardPC.skill02 = (int)bonusCardJson["skill2Id"];
				this.bonusCardPC.skillLevel02 = (int)bonusCardJson["skill2Level"];
				this.bonusCardPC.weapon = (int)bonusCardJson["weaponId"];
				this.bonusCardPC.armor = (int)bonusCardJson["armorId"];
				this.bonusCardPC.accessory = (int)bonusCardJson["accessoryId"];
				this.bonusCardExpiredTime = (int)bonusCard["expiredTime"];
			}
			else
			{
				this.bonusCardPC = null;
			}
			this.afterClick(0);
		}
	}

	private void afterClick(int id = 0)
	{
		ArrayList arrayList = new ArrayList();
		// Subscribers read the payload by position: index 0 is the card list, 1 is the bonus card
		// or null, and 2 is the expiry time.
		arrayList.Add(this.cardPCList);
		arrayList.Add(this.bonusCardPC);
		arrayList.Add(this.bonusCardExpiredTime);
		this.SubjectNotify(eSubjectKind.ON_BUY_CARD_PACKAGE_REPLY, arrayList);
	}
}
