/*
 * Shows a loading panel with one text label, set at once if the panel has loaded, otherwise when
 * V_Create runs.
 */
namespace EldaTor
{
	public class WndLoadingCircle : WndBase
	{
		string _text;

		public WndLoadingCircle(ProcBase proc) : base(proc)
		{
			_prefabName = "Panel_LoadingCircle";
		}

		public void ShowText(string text)
		{
			_text = text;
			if (createstate == (int)createstat.LOADEND)
				V_Create();
			Show();
		}

		protected override void V_Create()
		{
			_panelGameObj.transform.Find("Label_Text").GetComponent<UILabel>().text = _text;
		}
	}
}
