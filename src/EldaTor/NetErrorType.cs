namespace EldaTor
{
	public enum NetErrorType
	{
		/// <summary>
		/// NULL is zero, the default value, and stands for no error.
		/// </summary>
		NULL,

		/// <summary>
		/// Order sets the implicit values from 0 upward, so new kinds go at the end.
		/// </summary>
		ON_NET_REPLY_ERROR, //client發出的請求收到錯誤回應

		UNKNOWN_CMD, // 不明指令

		UNKNOWN_REPLY,	// 回應與請求不符

		CONNECT_FAIL, // 連線失敗

		CONNECT_FAIL_HOST, //host連線失敗

		CONNECT_FAIL_404,	//404

		TIME_OUT,	// client timeout

		NO_NETWORK,	// 沒接上網路

		CONNECT_FAIL_500, //500

	} //eNetError

}
