/*
 * Dispatches server replies. A fixed table, built once, maps each reply command to a single
 * handler instance. OnNetReply reads the replyID field of the JSON, looks up its handler and
 * passes it the whole object. GetReplySubject returns the same shared instances, so whatever a
 * caller attaches to them sees every later reply of that command.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace EldaTor
{
	/// <summary>
	/// One handler for every reply command; a reply goes to the handler of its replyID.
	/// </summary>
	public static class NetReplyCollect
	{
		/// <summary>
		/// One handler object per command for the whole run. Each command may appear only once,
		/// because a duplicate key makes the initializer's Add throw when the class is first used.
		/// </summary>
		static Dictionary<eNetCmd, NetReplyBase> _replyList = new Dictionary<eNetCmd, NetReplyBase>
		{
			{ eNetCmd.NC_CARD_INFO_REPLY, new CardInfoReply() },
			{ eNetCmd.NC_CARD_UPGRADE_REPLY, new CardUpgradeReply() },
			{ eNetCmd.NC_CARD_EVOLVE_REPLY, new CardEvolveReply() },
			{ eNetCmd.NC_CARD_SKILL_LEARN_REPLY, new CardSkillLearnReply() },
			{ eNetCmd.NC_CARD_SKILL_UPGRADE_REPLY, new CardSkillUpgradeReply() },
			{ eNetCmd.NC_CARD_POTENTIAL_UPGRADE_REPLY, new CardPotentialUpgrade() },
			{ eNetCmd.NC_BUY_ENERGY_REPLY, new BuyEnergyReply() },
			{ eNetCmd.NC_BUY_GOLD_REPLY, new BuyGoldReply() },
			{ eNetCmd.NC_BUY_CARD_PACKAGE_REPLY, new BuyCardPackageReply() },
			{ eNetCmd.NC_BUY_FRIEND_LIMIT_REPLY, new BuyFriendLimitReply() },
			{ eNetCmd.NC_BUY_EQUIPMENT_LIMIT_REPLY, new BuyEquipmentLimitReply() },
			{ eNetCmd.NC_UPDATE_DATA_REPLY, new UpdateDataReply() },
			{ eNetCmd.NC_UPDATE_DAILY_RECORD_REPLY, new UpdateDailyRecordReply() },
			{ eNetCmd.NC_UPDATE_EDUCATION_STEP_REPLY, new UpdateEducationStepReply() },
			{ eNetCmd.NC_UPDATE_DECK_REPLY, new UpdateDeckReply() },
			{ eNetCmd.NC_USE_BACKPACK_ITEM_REPLY, new UseBackpackItemReply() },
			{ eNetCmd.NC_EQUIP_WITH_EQUIPMENT_REPLY, new EquipWithEquipmentReply() },
			{ eNetCmd.NC_SELL_EQUIPMENT_REPLY, new SellEquipmentReply() },
			{ eNetCmd.NC_EQUIPMENT_UPGRADE_REPLY, new EquipmentUpgradeReply() },
		};

		public static NetReplyBase GetReplySubject(eNetCmd cmd)
		{
			// Unlike OnNetReply, this throws a KeyNotFoundException for a command not in the
			// table.
			return _replyList[cmd];
		}

		public static void OnNetReply(JsonData obj)
		{
			// The value is cast to int and then to the enum, so any number passes this line, even
			// one with no eNetCmd name.
			eNetCmd cmd = (eNetCmd)(int)obj["replyID"];
			// An unknown command is only logged as a warning and the reply is dropped.
			if (_replyList.ContainsKey(cmd))
				_replyList[cmd].OnNetReply(obj);
			else
				Debug.LogWarning("NetReplyCollect: no handler for replyID " + (int)cmd);
		}
	}
}
