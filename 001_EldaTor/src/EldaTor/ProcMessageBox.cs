namespace EldaTor
{
	/// <summary>
	/// The proc of the windows every screen shares: the message box, the loading circle and the main title bar.
	/// </summary>
	public class ProcMessageBox : ProcBase
	{
		public delegate void CB_messageBoxBtn(DefConst.MsgBoxBtnID id);

		public const string LoadingKey = "LoadingCircle";

		public WndMessageBox msgBoxWnd;
		public WndLoadingCircle loadingWnd;
		public WndMainTitle mainWnd;

		protected override void V_Proc_Create()
		{
			bEnableAddWnd = true;
			msgBoxWnd = new WndMessageBox(this);
			AddWnd("MsgBoxWnd", msgBoxWnd);
			loadingWnd = new WndLoadingCircle(this);
			AddWnd("LoadingCircleWnd", loadingWnd);
			mainWnd = new WndMainTitle(this);
			AddWnd("MainTitleWnd", mainWnd);
			bEnableAddWnd = false;
		}
	}
}
