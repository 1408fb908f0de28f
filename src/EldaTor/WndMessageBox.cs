/*
 * Shows a title, a text and up to three buttons, and reports the clicked button to a callback;
 * SetBlackMask can instead show the mask alone. Refresh applies every part and needs the loaded
 * panel, and V_Create collects Btn1 to Btn3 before its first Refresh because Refresh reads them.
 */
using UnityEngine;

namespace EldaTor
{
	public class WndMessageBox : WndBase
	{
		const int BtnCount = 3;

		string _title;
		string _text;
		string[] _btnTexts = new string[0];
		ProcMessageBox.CB_messageBoxBtn _cb;
		GameObject[] _btns = new GameObject[BtnCount];
		bool _bBlackMask = false;

		public WndMessageBox(ProcBase proc) : base(proc)
		{
			_prefabName = "Panel_MsgBox";
		}

		public void ShowMsgBox(string title, string text, string[] btnTexts, ProcMessageBox.CB_messageBoxBtn cb)
		{
			_title = title;
			_text = text;
			_btnTexts = btnTexts;
			_cb = cb;
			_bBlackMask = false;
			if (createstate == (int)createstat.LOADEND)
				Refresh();
			Show();
		}

		void Refresh()
		{
			_panelGameObj.transform.Find("BlackMask").gameObject.SetActive(_bBlackMask);
			_panelGameObj.transform.Find("Label_Title").gameObject.SetActive(!_bBlackMask);
			_panelGameObj.transform.Find("Label_Text").gameObject.SetActive(!_bBlackMask);
			_panelGameObj.transform.Find("Label_Title").GetComponent<UILabel>().text = _title;
			_panelGameObj.transform.Find("Label_Text").GetComponent<UILabel>().text = _text;
			for (int i = 0; i < BtnCount; ++i)
			{
				// With two texts, Btn1 and Btn2 show and Btn3 hides; texts past the third are
				// never shown, and the mask hides all buttons.
				_btns[i].SetActive(!_bBlackMask && i < _btnTexts.Length);
				if (i < _btnTexts.Length)
					_btns[i].transform.Find("Label").GetComponent<UILabel>().text = _btnTexts[i];
			}
		}

		/// <summary>
		/// Shows the panel with only its mask, or hides it again; a message box shown meanwhile drops the mask.
		/// </summary>
		public void SetBlackMask(bool bShow)
		{
			// Hiding when no mask is up returns early, so a visible message box is not hidden by
			// this call.
			if (!bShow && !_bBlackMask)
				return;
			_bBlackMask = bShow;
			if (createstate == (int)createstat.LOADEND)
				Refresh();
			visible = bShow;
		}

		protected override void V_Create()
		{
			for (int i = 0; i < BtnCount; ++i)
				_btns[i] = _panelGameObj.transform.Find("Btn" + (i + 1)).gameObject;
			Refresh();
		}

		protected override bool V_OnNguiWndEvent(aNguiEvent e)
		{
			int idx = System.Array.IndexOf(_btns, e.fromGameObj);
			if (e.eventType != NguiEventType.onClick || idx < 0)
				return false;
			Hide();
			if (_cb != null)
				_cb((DefConst.MsgBoxBtnID)idx);
			return true;
		}
	}
}
