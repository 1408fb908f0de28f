namespace EldaTor
{
	/// <summary>
	/// The proc of the windows every screen shares: the message box, the loading circle, the main title bar and the
	/// tutorial's dialog and button highlight.
	/// </summary>
	public class ProcMessageBox : ProcBase
	{
		public delegate void CB_messageBoxBtn(DefConst.MsgBoxBtnID id);

		public const string LoadingKey = "LoadingCircle";

		public WndMessageBox msgBoxWnd;
		public WndLoadingCircle loadingWnd;
		public WndMainTitle mainWnd;
		public WndDialog dialogWnd;
		public WndEduBtn eduBtnWnd;

		protected override void V_Proc_Create()
		{
			bEnableAddWnd = true;
			msgBoxWnd = new WndMessageBox(this);
			AddWnd("MsgBoxWnd", msgBoxWnd);
			loadingWnd = new WndLoadingCircle(this);
			AddWnd("LoadingCircleWnd", loadingWnd);
			mainWnd = new WndMainTitle(this);
			AddWnd("MainTitleWnd", mainWnd);
			dialogWnd = new WndDialog(this);
			AddWnd("DialogWnd", dialogWnd);
			eduBtnWnd = new WndEduBtn(this);
			AddWnd("EduBtnWnd", eduBtnWnd);
			bEnableAddWnd = false;
		}
	}
}
