/*
 * Holds the game's shared constants: the click sound name, the enums for message-box buttons,
 * title-bar buttons, achievements, card-info modes, check lists, equipment slots and zone lists,
 * and the fixed UI strings. Enums without explicit numbers count from 0 in declaration order, so
 * reordering their members changes their values.
 */
namespace EldaTor
{
	public static class DefConst
	{
		public const string GUI_Sound_OnClick = "a2d_sn1001";

		/// <summary>
		/// These are the values message-box callbacks receive. BackpackPopupWnd maps its Btn1
		/// object to BTN1 and any other click to BTN2.
		/// </summary>
		public enum MsgBoxBtnID
		{
			BTN1,
			BTN2,
			BTN3,
		}

		/// <summary>
		/// Passed to ProcMgr.ShowMainTitleBarByType as the kinds of the title bar's left and right
		/// buttons.
		/// </summary>
		public enum TitleBtnType
		{
			NONE,
			RETURN,
		}

		public enum AchievementType
		{
			/// <summary>
			/// Starts at 1, unlike the enums here without explicit numbers, which start at 0.
			/// </summary>
			DAILY_LOGIN = 1,
		}

		public enum CardInfoOpenType
		{
			CARD_INFO_OPEN_TYPE_ENABLE,
			CARD_INFO_OPEN_TYPE_DISABLE,
		}

		public enum CardInfoOpenWndType
		{
			CARDINFO,
			CARDUPGRADE,
			CARDEVOLUCTION,
			CARDSKILLLEARN,
			CARDSKILLUPGRADE,
			POTENTIAL,
		}

		public enum CardInfoParamType
		{
			ViewCard,
			SHOP,
			EQUIPMENT,
		}

		public enum CheckListOpenType
		{
			CHECK_LIST_OPEN_TYPE_VIEW,
			CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT,
		}

		/// <summary>
		/// The equipment slots: 1 weapon, 2 armor, 3 accessory.
		/// </summary>
		public enum EquipmentPositionType
		{
			WEAPON = 1,
			ARMOR = 2,
			ACCESSORY = 3,
		}

		public enum ZoneOpenType
		{
			ZONE_OPEN_TYPE_ZONE_LIST,
			ZONE_OPEN_TYPE_SUBZONE_LIST,
		}

		/// <summary>
		/// Traditional Chinese texts for message boxes and labels.
		/// </summary>
		public static class DefString
		{
			public const string Confirm = "確定";
			public const string Cancel = "取消";
			public const string Close = "關閉";
			public const string Use = "使用";
			public const string Attach = "裝備";
			public const string Detach = "卸下";
			public const string Error = "錯誤";
			public const string ErrorCode = "錯誤代碼：";
			public const string NowLoading = "讀取中…";
			public const string GoldNotEnough = "金幣不足";
			public const string NoEnoughBean = "豆豆不足";
			public const string NoEnoughGem = "寶石不足";
			public const string NotEnoughItem3003 = "斯可特塔血鑽不足";
			public const string NotEnoughItem3004 = "卓木猴晶石不足";
			public const string SalePrice = "售價：";
			public const string CantSell = "無法出售";
			public const string SellSuccess = "出售成功";
			/// <summary>
			/// The entries with {0} are string.Format patterns that take one value.
			/// </summary>
			public const string GetGoldOfAmount = "獲得金幣 {0}";
			public const string GetBeanOfAmount = "獲得豆豆 {0}";
			public const string CanGetGoldOfAmount = "可獲得金幣 {0}";
			public const string CanGetBeanOfAmount = "可獲得豆豆 {0}";
			public const string EquipmentSellConfirm = "確定要出售這件裝備嗎？";
			public const string SellEquipmentOverRare = "這是稀有度3以上的裝備！";
			public const string EquipmentInUse = "這件裝備正在使用中";
			/// <summary>
			/// This pattern takes two values, {0} then {1}.
			/// </summary>
			public const string EquipmentLevelChangeInfo = "裝備等級 {0} → {1}";
			public const string EquipmentLevelisMax = "裝備等級已達上限";
			public const string EquipmentLevelReachPlayerLevel = "裝備等級不能超過玩家等級";
			public const string CheckEquipmentUpgrade = "確定要強化這件裝備嗎？";
			public const string CardRarityNotEnough = "卡片稀有度不足";
			public const string CongratulationsGetItem = "恭喜獲得道具";
			public const string UseItemError = "道具使用失敗";
			public const string defaultStr0552 = "欄位已達上限";
			public const string defaultStr0557 = "已達購買次數上限";
			public const string defaultStr0602 = "技能升級失敗";
		}
	}
}
