using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using EldaTor;
using UnityEngine;

/// <summary>
/// Handles the reply to a card pack purchase. On success it rebuilds the bought-card list and the
/// optional bonus card, then passes both to subscribers.
/// </summary>
public class BuyCardPackageReply : NetReplyBase
{
	private PC bonusCardPC;
	private int bonusCardExpiredTime;
	private List<PC> cardPCList = new List<PC>();

	
	public BuyCardPackageReply()
	{
	}

	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		int num = (int)obj["status"];
		if (num != 0)
		{
			string empty = string.Empty;
			int num2 = num;
			// Status 337008 maps to the gold message, 337003 to its own string, and anything else
			// shows the raw code.
			if (num2 == 337003)
			{
				empty = DefConst.DefString.defaultStr0557;
			}
			else if (num2 != 337008)
			{
				empty = DefConst.DefString.ErrorCode + num;
			}
			else
			{
				empty = DefConst.DefString.GoldNotEnough;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(null, empty, new string[]
			{
				DefConst.DefString.Confirm
			}, null, null, 0);
		}
		else
		{
			JsonData jsonData = obj["cardList"];
			this.cardPCList.Clear();
			// The expiry is reset before parsing, so a reply without a bonus card never carries
			// the previous purchase's expiry.
			this.bonusCardExpiredTime = 0;
			// The cardList object is keyed by the index as a string ("0", "1", ...), not by array
			// position. A missing index makes the lookup fail.
			for (int i = 0; i < jsonData.Count; i++)
			{
				JsonData jsonData2 = jsonData[i.ToString()];
				PC pc = new PC();
				pc.UID = (uint)((int)jsonData2["uid"]);
				pc.CardID = (uint)((int)jsonData2["cardId"]);
				pc.originalRare = (int)jsonData2["originalRarity"];
				pc.nowRare = (int)jsonData2["nowRarity"];
				pc.level = (int)jsonData2["level"];
				pc.exp = (int)jsonData2["exp"];
				pc.hp = (int)jsonData2["hp"];
				pc.attack = (int)jsonData2["attack"];
				pc.isLock = ((int)jsonData2["isLock"] != 0);
				pc.isInUse = ((int)jsonData2["isInUse"] != 0);
				pc.extraHp = (int)jsonData2["extraHp"];
				pc.extraAttack = (int)jsonData2["extraAt"];
				pc.skill02 = (int)jsonData2["skill2Id"];
				pc.skillLevel02 = (int)jsonData2["skill2Level"];
				pc.weapon = (int)jsonData2["weaponId"];
				pc.armor = (int)jsonData2["armorId"];
				pc.accessory = (int)jsonData2["accessoryId"];
				this.cardPCList.Add(pc);
			}
			JsonData jsonData3 = obj["bonusCard"];
			// The bonus card is optional. When "cardStruct" is absent, bonusCardPC becomes null
			// and subscribers must handle that.
			if (jsonData3.ContainsKey("cardStruct"))
			{
				JsonData jsonData4 = jsonData3["cardStruct"];
				this.bonusCardPC = new PC();
				this.bonusCardPC.UID = (uint)((int)jsonData4["uid"]);
				this.bonusCardPC.CardID = (uint)((int)jsonData4["cardId"]);
				this.bonusCardPC.originalRare = (int)jsonData4["originalRarity"];
				this.bonusCardPC.nowRare = (int)jsonData4["nowRarity"];
				this.bonusCardPC.level = (int)jsonData4["level"];
				this.bonusCardPC.exp = (int)jsonData4["exp"];
				this.bonusCardPC.hp = (int)jsonData4["hp"];
				this.bonusCardPC.attack = (int)jsonData4["attack"];
				this.bonusCardPC.isLock = ((int)jsonData4["isLock"] != 0);
				this.bonusCardPC.isInUse = ((int)jsonData4["isInUse"] != 0);
				this.bonusCardPC.extraHp = (int)jsonData4["extraHp"];
				this.bonusCardPC.extraAttack = (int)jsonData4["extraAt"];
				this.bonusCardPC.skill02 = (int)jsonData4["skill2Id"];
				this.bonusCardPC.skillLevel02 = (int)jsonData4["skill2Level"];
				this.bonusCardPC.weapon = (int)jsonData4["weaponId"];
				this.bonusCardPC.armor = (int)jsonData4["armorId"];
				this.bonusCardPC.accessory = (int)jsonData4["accessoryId"];
				this.bonusCardExpiredTime = (int)jsonData3["expiredTime"];
			}
			else
			{
				this.bonusCardPC = null;
			}
			this.afterClick(0);
		}
	}

	/// <summary>
	/// The payload order is fixed: card list, bonus card (may be null), expiry. Subscribers read by
	/// position. The list instance is reused and cleared on the next reply.
	/// </summary>
	private void afterClick(int id = 0)
	{
		int id2 = 154;
		ArrayList arrayList = new ArrayList();
		arrayList.Add(this.cardPCList);
		arrayList.Add(this.bonusCardPC);
		arrayList.Add(this.bonusCardExpiredTime);
		this.SubjectNotify((eSubjectKind)id2, arrayList);
	}
}
