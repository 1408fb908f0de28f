namespace EldaTor
{
	/// <summary>
	/// 用來區別request與reply
	/// </summary>
	public enum eNetCmd_Shared
	{
		/// <summary>
		/// Commands run from 30 upward, with each request usually followed by its reply at the next
		/// number.
		/// </summary>
		SendLogToServer = 30, // Client發送Log到後端
		SendLogToClient = 31, // 個後端發送Log到客戶端

		RequestBindPlatform = 36, // 綁定平台帳號
		RequestBindPlatform_reply = 37, // 綁定平台帳號的確認

		QuickLogin = 38, // 遊客模式快速登入
		QuickLogin_reply = 39, // 遊客模式快速登入回應

		/// <summary>
		/// Both login requests share the single reply code 42.
		/// </summary>
		RequestHashedAccountId = 40, // 發送登入請求
		RequestHashedAccountIdBySns = 41, // 发送第三方登入请求
		RequestHashedAccountId_reply = 42, // 登入請求的回應

		/// <summary>
		/// Requests 43 and 44 share reply 45, which is not next to either request.
		/// </summary>
		RequestHashedAccountIdByPlayerId = 43, // 從其他裝置登入
		LoginByHashedAccountId = 44,	// 以accountId登入
		RequestHashedAccountIdPlayerId_reply = 45, // 以playerId換取加密帳號ID的回應

		SimulateToken = 46, // 模擬SDK的登入動作以取得token
		SimulateToken_reply = 47, // 模擬SDK的登入動作以取得token的回應

		Login = 48, // 登入
		Login_reply = 49, // 登入的回應

		BatchCommand = 50, // 集合請求
		BatchCommand_reply = 51, // 集合回應

		VerifyDesignVersion = 52, // 驗證設計資料版本
		VerifyDesignVersion_reply = 53, // 驗證設計資料版本回應

		GmInstruction = 54, // GM指令
		GmInstruction_reply = 55, // GM指令回應

		/// <summary>
		/// Has no matching request, since the server sends it for any service error.
		/// </summary>
		ServiceError_reply = 56, // 服務（http）錯誤回應

		GetGoodsList = 57, // 回報此玩家之commitParam
		GetGoodsList_reply = 58, // 與rakuten交握完畢後，回報下一步所需的感應器列表

		BillingAction = 59, // 開始進行購買流程
		BillingAction_reply = 60, // 購買行為進度回報

		EnterRedeemCode = 61, // 輸入兌換碼
		EnterRedeemCode_reply = 62, // 輸入兌換碼的回應

		GetWebviewUjToken = 63, // 授權取得ujToken
		GetWebviewUjToken_reply = 64, // 授權取得ujToken回應

		/// <summary>
		/// Total is a reserved upper bound, so command codes must stay below 100.
		/// </summary>
		Total = 100,  // （保留）
	}

}
