/*
 * Shows one page of up to six backpack entries and passes clicks on them to the owning
 * ProcBackpack. setPage rebuilds the page data from a fixed id list, the backpack items or the
 * equipment, depending on the proc's window type, then cuts out the requested page and labels the
 * entry objects. The click handler maps a clicked entry back to the same slot in that page data,
 * so the two must stay in step. The panel slides in and out sideways with HOTween, and the side is
 * chosen by _changePageOffsetDirection.
 */
using System.Collections;
using System.Collections.Generic;
using EldaTor;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// The backpack's list: one page of entries of the proc's window type, a back button, and the slide between lists.
/// </summary>
public class WndBackpack : WndBase
{
	public const int PAGE_SIZE = 6;
	const float SLIDE_WIDTH = 960f;
	const float SLIDE_TIME = 0.2f;

	public delegate void CB_slideEnd();

	ProcBackpack _parentProc;
	/// <summary>
	/// Slot i here is shown with _pageData[i], and the click handler relies on that pairing.
	/// </summary>
	GameObject[] _entries = new GameObject[PAGE_SIZE];
	/// <summary>
	/// After setPage this holds only the current page's data: uint ids, Item objects or Equipment
	/// objects.
	/// </summary>
	ArrayList _pageData = new ArrayList();
	public GameObject _scrollViewCamera;
	public Item targetItemObj;
	public string _changePageOffsetDirection = "Left";

	public WndBackpack(ProcBackpack proc) : base(proc)
	{
		_parentProc = proc;
		_prefabName = "Panel_Backpack";
	}

	protected override void V_Create()
	{
		_scrollViewCamera = _panelGameObj.transform.Find("ScrollView/Camera").gameObject;
		// Expects child objects named Entry0 to Entry5 under ScrollView/Grid.
		for (int i = 0; i < PAGE_SIZE; ++i)
			_entries[i] = _panelGameObj.transform.Find("ScrollView/Grid/Entry" + i).gameObject;
	}

	public void setBackpackScrollView()
	{
		_scrollViewCamera.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Fills page n from the choose list, the backpack or the equipment, by the proc's window type.
	/// </summary>
	public void setPage(int page)
	{
		_pageData.Clear();
		switch (_parentProc._now_WindowType)
		{
			case ProcBackpack.WindowType.CHOOSELIST:
				_pageData.AddRange(new uint[] { 1, 2, 3, 4 });
				break;
			case ProcBackpack.WindowType.ITEMLIST:
				_pageData.AddRange(PlayerData.instance.backpackMgr.getBackpackList());
				break;
			default:
				// Outside CHOOSE_EQUIPMENT every piece of equipment is listed; inside it, only the
				// pieces whose position equals the position being chosen.
				foreach (Equipment e in PlayerData.instance.equipmentMgr.GetEquipmentList())
				{
					if (_parentProc._now_WindowType != ProcBackpack.WindowType.CHOOSE_EQUIPMENT || e.position == (uint)_parentProc.nowChooseEquipmentPositionType)
						_pageData.Add(e);
				}
				break;
		}
		// Pages are 1-based, so page 1 starts at 0 and page 3 at 12.
		int first = (page - 1) * PAGE_SIZE;
		// Clamps both the start and the length. With 14 entries, page 3 gives GetRange(12, 2) and
		// page 4 gives GetRange(14, 0), an empty page. The page must be 1 or more, because a
		// negative start makes GetRange throw.
		_pageData = _pageData.GetRange(System.Math.Min(first, _pageData.Count), System.Math.Min(PAGE_SIZE, System.Math.Max(0, _pageData.Count - first)));
		for (int i = 0; i < PAGE_SIZE; ++i)
		{
			// Slots beyond the page's data are hidden, so no label left over from an earlier page
			// stays visible.
			_entries[i].SetActive(i < _pageData.Count);
			if (i < _pageData.Count)
				_entries[i].transform.Find("Label").GetComponent<UILabel>().text = EntryText(_pageData[i]);
		}
	}

	/// <summary>
	/// Items show their name and amount, such as "name x3", and equipment shows its table name and
	/// level. Anything else must be a boxed uint, as the choose list gives, or the cast throws.
	/// </summary>
	string EntryText(object data)
	{
		Item item = data as Item;
		if (item != null)
			return item.name + " x" + item.amount;
		Equipment e = data as Equipment;
		if (e != null)
			return DesignTableMgr.Instance.GetEquipmentData(e.equipmentID).name + " Lv" + e.level;
		return ((uint)data).ToString();
	}

	/// <summary>
	/// Swaps in the given object for each shown entry with the same UID and relabels that slot.
	/// Pieces that are not on the current page are left alone.
	/// </summary>
	public void UpdateEquipmentInfo(Equipment e)
	{
		for (int i = 0; i < _pageData.Count; ++i)
		{
			Equipment shown = _pageData[i] as Equipment;
			if (shown != null && shown.UID == e.UID)
			{
				_pageData[i] = e;
				_entries[i].transform.Find("Label").GetComponent<UILabel>().text = EntryText(e);
			}
		}
	}

	/// <summary>
	/// A message-box answer for the target item: BTN1 asks the server to use it.
	/// </summary>
	public void requestUseItemObj(DefConst.MsgBoxBtnID id)
	{
		// Only BTN1 sends the request, and never for items of type 1 or 6; any other answer does
		// nothing.
		if (id == DefConst.MsgBoxBtnID.BTN1 && targetItemObj.type != 1 && targetItemObj.type != 6)
		{
			MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
			NetRequest.instance.requestUseBackpackItem(targetItemObj.ID);
		}
	}

	public void transformSceneOut(CB_slideEnd cb)
	{
		// With "Right" the panel leaves towards +960; any other value sends it towards -960.
		float x = _changePageOffsetDirection == "Right" ? SLIDE_WIDTH : -SLIDE_WIDTH;
		Slide(new Vector3(x, 0, 0), cb);
	}

	public void transformSceneIn(CB_slideEnd cb)
	{
		// The panel enters from the side opposite its exit. After "Left" it leaves to -960 and
		// comes in from +960, and after "Right" it does the reverse.
		float x = _changePageOffsetDirection == "Left" ? SLIDE_WIDTH : -SLIDE_WIDTH;
		// The panel first jumps off-screen, so the tween runs from that side towards the centre.
		_panelGameObj.transform.localPosition = new Vector3(x, 0, 0);
		Slide(Vector3.zero, cb);
	}

	void Slide(Vector3 to, CB_slideEnd cb)
	{
		// Moves localPosition linearly over 0.2 seconds, and cb runs once the target is reached.
		HOTween.To(_panelGameObj.transform, SLIDE_TIME, new TweenParms().Prop("localPosition", to).OnComplete(e => cb()).Ease(EaseType.Linear));
	}

	protected override bool V_OnNguiWndEvent(aNguiEvent e)
	{
		if (e.eventType != NguiEventType.onClick)
			return false;
		if (e.fromGameObj.name == "Btn_Back")
		{
			_parentProc.OnSelectBackBtn();
			return true;
		}
		// The slot number is also the index into _pageData. Clicks on objects other than the
		// entries and Btn_Back are left unhandled.
		int i = System.Array.IndexOf(_entries, e.fromGameObj);
		if (i < 0)
			return false;
		object data = _pageData[i];
		// Dispatches by the type of the entry's data. A uint id goes to the choose handler. An
		// item is stored as the target before the proc is told. Equipment goes by UID to one of
		// two handlers, depending on isEquipWithCardInfo.
		if (data is uint)
			_parentProc.OnSelectChooseObject((uint)data);
		else if (data is Item)
		{
			targetItemObj = (Item)data;
			_parentProc.OnSelectItemObject();
		}
		else if (_parentProc.isEquipWithCardInfo)
			_parentProc.onClickSelectEquipmentCard(((Equipment)data).UID);
		else
			_parentProc.OnSelectEquipmentObject(((Equipment)data).UID);
		return true;
	}
}
