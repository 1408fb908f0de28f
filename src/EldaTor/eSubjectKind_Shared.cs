namespace EldaTor
{
	/// <summary>
	/// 用來區別request與reply
	/// </summary>
	public enum eSubjectKind_Shared
	{
		/// <summary>
		/// These kinds start at 1 and do not overlap the command codes in eNetCmd_Shared.
		/// </summary>
		SimulateToken_gotLoginToken = 1, // 模擬token登入情境，獲得真的token以登入成功
		OnLoginReply = 2, // 當客戶端得到後端登入回應時(不論成功失敗)
		OnBatchCommandReply = 3, // 當客戶端得到後端集合回應時
		ServiceError_code = 4, // service（http）錯誤代碼
		RequestHashedAccountIdReply = 5,  //當客戶端得到後端取得加密帳號ID的回應時

		RequestBindPlatformReply = 6,

		GetGoodsInfoReply = 7,  // 回報此玩家之commitParam 具體商品列表正確否

		BillingActionReply = 8, // 購買行為進度回報

		EnterRedeemCodeReply = 9, // 輸入兌換碼的回應

		/// <summary>
		/// Reserved upper bound; kinds must stay below 100.
		/// </summary>
		Total = 100, // （保留）

	}

}
