/*
 * Puts the Btn_Touch target at a given button's world position, scaled by the aspect passed in; a
 * click on the panel hides it and reports the touch to the education manager. The placement is
 * applied at once if the panel has loaded, else in V_Create.
 */
using UnityEngine;

namespace EldaTor
{
	/// <summary>
	/// The tutorial's highlight over one button: a touch on it goes to educationMgr.OnClickTheBtn.
	/// </summary>
	public class WndEduBtn : WndBase
	{
		Vector3 _position;
		float _aspect = 1f;

		public WndEduBtn(ProcBase proc) : base(proc)
		{
			_prefabName = "Panel_EduBtn";
		}

		public void ShowOn(GameObject button, float aspect)
		{
			_position = button.transform.position;
			_aspect = aspect;
			if (createstate == (int)createstat.LOADEND)
				V_Create();
			Show();
		}

		protected override void V_Create()
		{
			Transform touch = _panelGameObj.transform.Find("Btn_Touch");
			touch.position = _position;
			touch.localScale = Vector3.one * _aspect;
		}

		protected override bool V_OnNguiWndEvent(aNguiEvent e)
		{
			if (e.eventType == NguiEventType.onClick)
			{
				Hide();
				PlayerData.instance.educationMgr.OnClickTheBtn();
			}
			return true;
		}
	}
}
