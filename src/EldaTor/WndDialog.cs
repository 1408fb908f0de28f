/*
 * Shows one dialog-table row as speaker and text and, on a click after the wait time, hides and
 * runs the caller's callback. ShowDialog fills the labels at once when the panel has loaded,
 * otherwise V_Create fills them on load; a missing row leaves both labels empty.
 */
using UnityEngine;

namespace EldaTor
{
	/// <summary>
	/// The tutorial's dialog: a speaker and a line from the dialog table, closed by a touch anywhere once its wait time is over.
	/// </summary>
	public class WndDialog : WndBase
	{
		DialogRow _row;
		EducationManager.FuncPtr _cb;
		float _closableTime;

		public WndDialog(ProcBase proc) : base(proc)
		{
			_prefabName = "Panel_Dialog";
		}

		public void ShowDialog(int id, EducationManager.FuncPtr cb)
		{
			_row = DesignTableMgr.Instance.GetDialogData(id);
			_cb = cb;
			if (createstate == (int)createstat.LOADEND)
				V_Create();
			Show();
		}

		public void SetWaitTime(float seconds)
		{
			_closableTime = Time.time + seconds;
		}

		public void HideFullScreenReceiver()
		{
			if (_panelGameObj != null)
				_panelGameObj.transform.Find("FullScreenReceiver").gameObject.SetActive(false);
		}

		protected override void V_Create()
		{
			_panelGameObj.transform.Find("Label_Speaker").GetComponent<UILabel>().text = _row == null ? string.Empty : _row.speaker;
			_panelGameObj.transform.Find("Label_Text").GetComponent<UILabel>().text = _row == null ? string.Empty : _row.text;
			_panelGameObj.transform.Find("FullScreenReceiver").gameObject.SetActive(true);
		}

		protected override bool V_OnNguiWndEvent(aNguiEvent e)
		{
			if (e.eventType != NguiEventType.onClick || Time.time < _closableTime)
				return true;
			Hide();
			// The callback is cleared before it runs, so a second click runs nothing and a
			// ShowDialog made inside the callback keeps its new callback.
			EducationManager.FuncPtr cb = _cb;
			_cb = null;
			if (cb != null)
				cb();
			return true;
		}
	}
}
