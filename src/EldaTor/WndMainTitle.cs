/*
 * Drives the top-anchored title bar. ShowTitle stores the title, both button kinds and their
 * callbacks, and fills the panel at once if it has loaded, else in V_Create. RefreshUserInfo
 * copies gold, bean and level from PlayerData and returns early until loading ends, so it can be
 * called at any time.
 */
using UnityEngine;

namespace EldaTor
{
	/// <summary>
	/// The title bar over the screens: the title, a left and a right button and the player's gold, bean and level.
	/// </summary>
	public class WndMainTitle : WndBase
	{
		public delegate void CB_titleBtn();

		string _title;
		DefConst.TitleBtnType _leftType;
		DefConst.TitleBtnType _rightType;
		CB_titleBtn _onLeft;
		CB_titleBtn _onRight;

		public WndMainTitle(ProcBase proc) : base(proc)
		{
			_prefabName = "Panel_MainTitle";
			_anchor = UIAnchor.Side.Top;
		}

		public void ShowTitle(string title, DefConst.TitleBtnType leftType, DefConst.TitleBtnType rightType, CB_titleBtn onLeft, CB_titleBtn onRight)
		{
			_title = title;
			_leftType = leftType;
			_rightType = rightType;
			_onLeft = onLeft;
			_onRight = onRight;
			if (createstate == (int)createstat.LOADEND)
				V_Create();
			Show();
		}

		public void RefreshUserInfo()
		{
			if (createstate != (int)createstat.LOADEND)
				return;
			_panelGameObj.transform.Find("Label_Gold").GetComponent<UILabel>().text = PlayerData.instance.gold.ToString();
			_panelGameObj.transform.Find("Label_Bean").GetComponent<UILabel>().text = PlayerData.instance.bean.ToString();
			_panelGameObj.transform.Find("Label_Level").GetComponent<UILabel>().text = PlayerData.instance.level.ToString();
		}

		/// <summary>
		/// The touch of the highlighted object goes on with the tutorial.
		/// </summary>
		public new void SetEducationButton(string name)
		{
			// Hands the named panel object and CheckNeedEducation to the education manager's
			// NeedToTouch.
			PlayerData.instance.educationMgr.NeedToTouch(FindPanelObject(name), PlayerData.instance.educationMgr.CheckNeedEducation);
		}

		protected override void V_Create()
		{
			RefreshUserInfo();
			_panelGameObj.transform.Find("Label_Title").GetComponent<UILabel>().text = _title;
			// A kind of NONE hides the button, so its callback cannot run even when one was given.
			_panelGameObj.transform.Find("Btn_Left").gameObject.SetActive(_leftType != DefConst.TitleBtnType.NONE);
			_panelGameObj.transform.Find("Btn_Right").gameObject.SetActive(_rightType != DefConst.TitleBtnType.NONE);
		}

		protected override bool V_OnNguiWndEvent(aNguiEvent e)
		{
			if (e.eventType != NguiEventType.onClick)
				return false;
			CB_titleBtn cb = null;
			if (e.fromGameObj.name == "Btn_Left")
				cb = _onLeft;
			else if (e.fromGameObj.name == "Btn_Right")
				cb = _onRight;
			if (cb != null)
				cb();
			// True only when a callback ran; clicks on other objects, or on a button with no
			// callback, are left unhandled.
			return cb != null;
		}
	}
}
