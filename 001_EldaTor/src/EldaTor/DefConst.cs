namespace EldaTor
{
	public static class DefConst
	{
		public enum MsgBoxBtnID
		{
			BTN1,
			BTN2,
			BTN3,
		}

		public enum TitleBtnType
		{
			NONE,
			RETURN,
		}

		public static class DefString
		{
			public const string Confirm = "確定";
			public const string Error = "錯誤";
		}
	}
}
