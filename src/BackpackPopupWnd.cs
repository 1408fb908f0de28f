using EldaTor;
using UnityEngine;

/// <summary>
/// The details of one piece of equipment with an upgrade (BTN1) and a close (BTN2) button.
/// </summary>
public class BackpackPopupWnd : WndBase
{
	ProcMessageBox.CB_messageBoxBtn _cb;

	public BackpackPopupWnd(ProcBackpack proc) : base(proc)
	{
		_prefabName = "Panel_BackpackPopup";
	}

	public void ShowBackpackPopup(Equipment equipment, ProcMessageBox.CB_messageBoxBtn cb)
	{
		_cb = cb;
		EquipmentRow row = DesignTableMgr.Instance.GetEquipmentData(equipment.equipmentID);
		_panelGameObj.transform.Find("Label_Name").GetComponent<UILabel>().text = row.name;
		_panelGameObj.transform.Find("Label_Info").GetComponent<UILabel>().text = "Lv" + equipment.level + " ★" + equipment.rarity;
		Show();
	}

	protected override bool V_OnNguiWndEvent(aNguiEvent e)
	{
		if (e.eventType != NguiEventType.onClick)
			return false;
		Hide();
		_cb(e.fromGameObj.name == "Btn1" ? DefConst.MsgBoxBtnID.BTN1 : DefConst.MsgBoxBtnID.BTN2);
		return true;
	}
}
