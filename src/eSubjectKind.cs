/// <summary>
/// 與後端對應的訊息種類
/// </summary>
public enum eSubjectKind
{
    /// <summary>
    /// Values are fixed to match the server's message kinds, so existing members must keep their
    /// numbers and new ones take the next free value after 168.
    /// </summary>
    ON_LOAD_INFO_REPLY = 101, // 讀取玩家資料的回應
    ON_DECK_INFO_REPLY = 102, // 取得牌組資訊的回應
    ON_CARD_INFO_REPLY = 103, // 取得玩家卡牌資訊的回應
    ON_SUB_ZONE_INFO_REPLY = 104, // 關卡地圖的回應
    ON_UPDATE_DECK_REPLY = 105, // 更新編隊的回應
    ON_ENTER_SUB_ZONE_REPLY = 106, // 進入子關卡的回應
    ON_BATTLE_RESULT_REPLY = 107, // 戰鬥結果的回應
    ON_BATTLE_LEAVE_REPLY = 108, // 離開戰鬥的回應
    ON_UPDATE_PLAYER_INFO_REPLY = 109, // 玩家資訊更新的回應
    ON_UPDATE_CARD_INFO_REPLY = 110, // 卡牌資訊更新的回應
    ON_CARD_UPGRADE_REPLY = 111, // 卡牌升等的回應
    ON_CARD_EVOLVE_REPLY = 112, // 卡牌進化的回應
    ON_LOAD_FRIEND_INFO_REPLY = 113, // 朋友列表的回應
    ON_LOAD_INVITATION_INFO_REPLY = 114, // 邀請名單的回應
    ON_SELL_CARD_REPLY = 115, // 拿牌去賣的回應
    ON_LOCK_CARD_REPLY = 116, // 將牌上鎖的回應
    ON_SEND_INVITATION_REPLY = 117, // 發出邀請的回應
    ON_DELETE_FRIEND_REPLY = 118, // 刪除朋友的回應
    ON_DELETE_INVITATION_REPLY = 119, // 刪除邀請用的回應
    ON_ACCEPT_INVITATION_REPLY = 120, // 接受邀請的回應
    ON_GET_INVITATION_HELP_CARD_INFO_REPLY = 121, // 受邀卡牌資訊的回應
    ON_LOAD_PLAYER_INFO_REPLY = 122, // 朋友卡牌資訊的回應
    ON_BUY_ENERGY_REPLY = 123, // 購買體力的回應
    /// <summary>
    /// Despite the missing _REPLY suffix this is a reply kind, distinct from
    /// ON_BUY_CARD_PACKAGE_REPLY at 154.
    /// </summary>
    ON_BUY_CARD_PACKAGE = 124, // 購買抽卡券的回應
    ON_BUY_CARD_LIMIT_REPLY = 125, // 購買置物櫃的回應
    ON_BUY_FRIEND_LIMIT_REPLY = 126, // 購買朋友欄位的回應
    ON_BUY_EQUIPMENT_LIMIT_REPLY = 127, // 購買置物櫃的回應
    ON_CARD_SKILL_LEARN_REPLY = 128, // 學習卡牌經驗的回應
    ON_LOAD_BANNER_INFO_REPLY = 129, // 載入便幅資訊的回應
    ON_LOAD_STORE_INFO_REPLY = 130, // 載入商品資訊的回應
    ON_BUY_BONUS_CARD_REPLY = 131, // 購買禮包的回應
    ON_LOAD_BUY_LIMIT_INFO_REPLY = 132, // 載入購買資訊的回應
    ON_LOAD_BONUS_CARD_INFO_REPLY = 133, // 載入禮包資訊的回應
    ON_CARD_SKILL_UPGRADE_REPLY = 134, // 已取得的卡片技能升等
    /// <summary>
    /// The three mail members use the OC_ prefix but share the same numbering sequence as the ON_
    /// replies.
    /// </summary>
    OC_MAIL_LIST_UPGRADE_REPLY = 135,  // 拿到信件列表
    OC_MAIL_ONE_DELETE_REPLY = 136,    // 刪除特定一則信件
    OC_MAIL_GET_ITEM_REPLY = 137,      // 拿取信件獎勵
    ON_BUY_BAG_LIMIT_REPLY = 138,      // 購買背包
    ON_UPDATE_ACITVITY_ZONE_INFO_REPLY = 139, // 更新活動面板
    ON_LOAD_BACKPACK_INFO_REPLY = 140, // 讀取背包
    ON_USE_BACKPACK_ITEM_REPLY = 141, // 使用道具
    ON_LOAD_ACHIEVEMENT_COMMON_INFO_REPLY = 142, // 取得成就一般任務
    ON_GET_ACHIEVEMENT_COMMON_REWARD_REPLY = 143, // 領取玩家成就一般任務獎勵的回應
    ON_LOAD_ACHIEVEMENT_SPECIAL_INFO_REPLY = 144, // 取得成就特殊任務
    ON_GET_ACHIEVEMENT_SPECIAL_REWARD_REPLY = 145, // 領取玩家成就特殊任務獎勵的回應
    ON_LOAD_DRAWLOTS_PRETABLE_REPLY = 146, //取得玩家抽籤列表
    ON_LOAD_DRAWLOTS_GET_REWARD_REPLY = 147,	//取得玩家抽籤獎勵
    ON_LOAD_COLLECTION_BOOK_INFO_REPLY = 148,	//取得玩家圖鑑
    ON_GET_INVITE_RESPONSE_REPLY = 149, // 接受世界觀邀請的回應
    ON_EQUIP_WITH_EQUIPMENT_REPLY = 150, // 指定卡片使用裝備
    /// <summary>
    /// Ranking bonus and ranking board kinds carry no _REPLY suffix, yet still sit in the reply
    /// range.
    /// </summary>
    ON_LOAD_EVENT_RANK_BONUS = 151,
    ON_LOAD_EVENT_RANK_RANKING_BOARD = 152,
    ON_SELL_EQUIPMENT_REPLY = 153, // 賣出裝備的回應
    ON_BUY_CARD_PACKAGE_REPLY = 154, // 購買帳號唯一儲值項目的回應
    ON_UPDATE_DEPOSIT_RESULT_REPLY = 155, // 確認儲值成功的回應
    ON_GET_MONTH_CARD_GEM_RESULT_REPLY = 156, // 領取月卡的回應
    ON_LOAD_ARENA_INFO_REPLY = 157, // 取得競技場狀況的回應
    ON_CHALLENGE_ARENA_OPPONENT_REPLY = 158, // 挑戰對手的回應
    ON_LOAD_ARENA_RANKING_REPLY = 159, // 競技場排行榜擷取的回應
    ON_LOAD_ARENA_STORE_REPLY = 160, // 競技場商店資讯擷取
    ON_BUY_ARENA_ITEM_REPLY = 161, // 競技場商品購買
    ON_LOAD_ARENA_BATTLE_INFO_REPLY = 162, // 讀取競技場戰鬥記錄回應
    ON_LOAD_ARENA_BATTLE_REPLAY_REPLY = 163, // 讀取競技場重播畫面回應
    ON_BUY_GOLD_REPLY = 164, // 購買金幣的回應
    ON_CARD_POTENTIAL_UPGRADE_REPLY = 165,	//強化潛能
    ON_RESET_CARD_POTENTIAL_REPLY	= 166,	//重置潛能
    ON_EQUIPMENT_UPGRADE_REPLY = 167, // 装備強化回應
    ON_GET_ENERGY_REPLY = 168, // 領取體力回應
    VIEW_UPDATE_DECK = 169,
    VIEW_UPDATE_NEW_STATUS = 170,

}
