/*
 * Runs the backpack screen as a single process that owns three windows: the backpack list, a
 * card-reveal performance window and an upgrade popup. It moves between the modes kept in
 * _now_WindowType: a chooser, the item list, the equipment list, sell, upgrade, equip-for-a-slot
 * and the card reveal. The framework calls ReadParamater, then InitSetting, then Show. Show
 * subscribes to four server replies, which V_onNetReplySubjectNotify applies to PlayerData and the
 * UI. User picks lead to message boxes whose callbacks send NetRequest calls, so
 * nowChooseEquipment, equipPC and showItem must keep their values from the request until its reply
 * arrives. Each mode change slides the list out, sets the new mode and page 1 in a callback, then
 * slides it back in and unlocks input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;
using LitJson;

public class ProcBackpack : EldaTor.ProcBase
{
	/// <summary>
	/// Values 1 to 4 match the chooseID values handled in OnSelectChooseObject. CHOOSE_EQUIPMENT is
	/// entered only through ReadParamater, and CARD_PERFORMANCE only after a card-giving item is
	/// used.
	/// </summary>
	public enum WindowType
	{
		CHOOSELIST = 0,
		ITEMLIST = 1,
		EQUIPMENTLIST = 2,

		// Equipment Upgrade
		EQUIPMENT_UPGRADE = 3,

		// Equipment sell
		SELL_EQUIPMENT = 4,

		// choose equipment
		CHOOSE_EQUIPMENT = 5,
		
		// get card performance
		CARD_PERFORMANCE = 6,
	}

	/// <summary>
	/// Drives the back button, the selection handlers and the equip-reply chaining. V_Proc_Destroy
	/// resets it to CHOOSELIST.
	/// </summary>
	public WindowType _now_WindowType;

	/// <summary>
	/// Filled just before showData.Use() runs, so it reflects ownership before the item took
	/// effect. It is passed with getCardList to the performance window.
	/// </summary>
	private System.Collections.Generic.List<int> haveCardIDList	= new List<int>();	// 用獲得卡時，origin list 的卡片id
	/// <summary>
	/// Cleared on every use-item reply and then filled from the item's extraData. OnClickIcon
	/// indexes it with the key the performance window reports.
	/// </summary>
	private System.Collections.Generic.List<PC> getCardList		= new List<PC>();	// 獲得的卡片
  	/// <summary>
  	/// Set only on the CHOOSE_EQUIPMENT path and returned to the calling process by
  	/// AfterSelectEquipmentObject.
  	/// </summary>
  	private int nowChooseEquipmentUid;

	/// <summary>
	/// The equipment a pending dialog or request refers to. The equip, sell and upgrade reply
	/// branches all read it, so it must not be replaced between a request and its reply.
	/// </summary>
	private Equipment nowChooseEquipment;

	// Window
	private WndBackpack _BackpackWnd;

	/// <summary>
	/// The page restored by InitSetting and after a use-item reply. Entering CHOOSE_EQUIPMENT
	/// resets it to 1.
	/// </summary>
	public int _recordItemNowPage = 1;

	// page
	public System.Collections.Generic.List<Item> _backpackList;
	public System.Collections.Generic.List<Equipment> _equipmentList;
  	/// <summary>
  	/// Supplied by the caller in CHOOSE_EQUIPMENT mode. It decides between the Attach and Detach
  	/// labels, and when nonzero it makes finishTransformSceneIn open that equipment's info box.
  	/// </summary>
  	public int wearingEquipmentUid;
	/// <summary>
	/// The card an equip request concerns. The equip reply uses it for the cache refresh, and the
	/// back button uses it to return to that card's info, clearing it afterwards.
	/// </summary>
	private PC equipPC;
	
	// What type of Equipment do we choose from the card
	public DefConst.EquipmentPositionType nowChooseEquipmentPositionType;

  	private WndShopPerformance _ShopPerformanceWnd;

  	private Item showItem;

	/// <summary>
	/// Set by OpenCardInfo and consumed by the next InitSetting, so that coming back from card info
	/// restores the performance instead of rebuilding the list.
	/// </summary>
	private bool isFromCardInfo;
	/// <summary>
	/// Set when the screen is opened in EQUIPMENTLIST mode with a card id. OnSelectBackBtn then
	/// pops back to the card instead of going to the chooser.
	/// </summary>
	public bool isEquipWithCardInfo;
	/// <summary>
	/// The card id read from parameter [1]; onClickSelectEquipmentCard looks up the target card
	/// with it.
	/// </summary>
	private uint cardIdFromCardInfo;
	private BackpackPopupWnd _BackpackPopupWnd;

	/// <summary>
	/// Registers the three windows under their names. All AddWnd calls sit between setting
	/// bEnableAddWnd to true and back to false.
	/// </summary>
	protected override void V_Proc_Create()
	{
		bEnableAddWnd= true;
		//
		_BackpackWnd = new WndBackpack(this);
		AddWnd("BackpackWnd", _BackpackWnd);

    	_ShopPerformanceWnd = new WndShopPerformance(this);
		AddWnd ("aShopPerformanceScreenWnd", _ShopPerformanceWnd);

		_BackpackPopupWnd = new BackpackPopupWnd(this);
		AddWnd("BackpackPopupWnd", _BackpackPopupWnd);
		
		bEnableAddWnd= false;
	}

	protected override void V_Create_End()
	{

	}

	// ReadParamater -> InitSetting -> Show
	public override void ReadParamater(ArrayList tmpParList)
	{
		// Parameter layout: [0] is the mode as a boxed int. For CHOOSE_EQUIPMENT, [1] is the worn
		// uid (int) and [2] the position (int); for EQUIPMENTLIST, [1] is a card id that must be
		// boxed as uint. Unboxing to any other type throws InvalidCastException. Other modes read
		// only [0].
		_now_WindowType = (WindowType)(int)tmpParList[0];
		if(_now_WindowType == WindowType.CHOOSE_EQUIPMENT) {
			wearingEquipmentUid = (int)tmpParList[1];
			nowChooseEquipmentPositionType = (DefConst.EquipmentPositionType)(int)tmpParList[2];
			_recordItemNowPage=1;
		} else if(_now_WindowType == WindowType.EQUIPMENTLIST) {
			cardIdFromCardInfo = (uint)tmpParList[1];
			isEquipWithCardInfo = true;
		}
	}

	/// <summary>
	/// Either restores the card performance after returning from card info, skipping the list
	/// rebuild, or rebuilds the scroll view and reopens the remembered page.
	/// </summary>
	public override void InitSetting()
	{
		Main.Instance.backgroundMgr.ShowByProcID();

		if (isFromCardInfo) {
			isFromCardInfo = false;
			_now_WindowType = WindowType.CARD_PERFORMANCE;
		} else {
			_BackpackWnd.setBackpackScrollView();
			_BackpackWnd.setPage(_recordItemNowPage);
		}
	}

	public override void Show()
	{
		_BackpackWnd.visible = true;
		if (_now_WindowType == WindowType.CARD_PERFORMANCE) {
			// During the reveal the title bar's return button leads back to the item list, because
			// OnSelectBackBtn has no case for CARD_PERFORMANCE.
			EldaTor.MainBaseBehaviour.procMgr.ShowMainTitleBarByType(showItem.name, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, ()=>SwitchToItemListWindow(), null);
			_ShopPerformanceWnd.Show();
      	}

		// Runs before attaching so that each Show sets up the four reply subscriptions afresh.
		// Hide calls it again.
		ObserverLinker_Destroy ();
		attachNetReplyObserver(EldaTor.NetReplyCollect.GetReplySubject(eNetCmd.NC_USE_BACKPACK_ITEM_REPLY).observer);
		attachNetReplyObserver(EldaTor.NetReplyCollect.GetReplySubject(eNetCmd.NC_EQUIP_WITH_EQUIPMENT_REPLY).observer);
		attachNetReplyObserver(EldaTor.NetReplyCollect.GetReplySubject(eNetCmd.NC_SELL_EQUIPMENT_REPLY).observer);
		attachNetReplyObserver(EldaTor.NetReplyCollect.GetReplySubject(eNetCmd.NC_EQUIPMENT_UPGRADE_REPLY).observer);
	}

	public override void Hide()
	{
		_BackpackWnd.visible = false;
		if (_now_WindowType == WindowType.CARD_PERFORMANCE) {
			_ShopPerformanceWnd.Hide();
		}
		ObserverLinker_Destroy ();
	}

	protected override void V_Proc_Destroy()
	{
		_now_WindowType = WindowType.CHOOSELIST;
	}

	protected override void V_OnNguiEvent(aNguiEvent e)
	{

	}
	
	/// <summary>
	/// Dispatches the four subscribed replies by notifyKind. Each branch updates local PlayerData
	/// from the reply arguments and then refreshes the window.
	/// </summary>
	protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
		if (notifyKind == eSubjectKind.ON_USE_BACKPACK_ITEM_REPLY) {
			// Keeps the scroll camera's y so the list can be rebuilt by setPage and put back at
			// the same scroll position.
			float posY = _BackpackWnd._scrollViewCamera.transform.localPosition.y;
			Item showData = (Item)args[0];
			getCardList.Clear();
      		haveCardIDList.Clear();
			showItem = showData;

			if (showData != null) {

				// backup before use, 用獲得卡時，origin list 的卡片判斷是否重複卡
				foreach(int id in PlayerData.instance.CardCollectionList) {
					haveCardIDList.Add(id);
				}

				// On success, type 5 shows the use message with an empty title, type 4 reveals
				// cards and any other type shows a congratulations title; failure shows an error
				// box.
				bool useResult = showData.Use();
				string[] btnMsg = new string[] {DefConst.DefString.Close};

				if (useResult == true) {
					if (showData.type == 5) {
						EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, showData.useMessage, btnMsg, null, null, 0);
					} else if (showData.type == 4) {
						
						// process get card
						JsonData arrData = showData.extraData;
						if (arrData.ContainsKey("card")) {
							JsonData cardList = arrData["card"];
							// The "card" node is read with string keys "0", "1", ... up to Count −
							// 1. For example, three cards are looked up as "0", "1" and "2".
							for (int i=0;i<cardList.Count;i++) {
								PC getCard = new PC();
								getCard = getCard.CreatePCFromJsonData(cardList[i.ToString()]);
								getCardList.Add(getCard);
							}
						}
						// Returns early, so the list refresh and scroll restore below are skipped;
						// the performance window replaces the list instead.
						SwitchToGetCardPerformance();
						return;
					} else {
                   		EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.CongratulationsGetItem, showData.useMessage, btnMsg, null, null, 0);
					}
				} else {
					EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.UseItemError, string.Empty, btnMsg, null, null, 0);
				}
			}
			// Also runs when the reply carried a null item, only refreshing the page.
			_BackpackWnd.setPage(_recordItemNowPage);
			_BackpackWnd._scrollViewCamera.transform.localPosition =
				new Vector3(_BackpackWnd._scrollViewCamera.transform.localPosition.x, posY, _BackpackWnd._scrollViewCamera.transform.localPosition.z);
		} else if (notifyKind == eSubjectKind.ON_EQUIP_WITH_EQUIPMENT_REPLY) {

			// 更新道具詳細
			_BackpackWnd.UpdateEquipmentInfo(nowChooseEquipment);

			// 更新redis快取
			UpdateRedisCache(equipPC);

			// 卸除裝備走販賣裝備的 call back
			if (_now_WindowType == WindowType.SELL_EQUIPMENT) {
				// In sell mode the equip request was the unequip that comes before a sale, so the
				// sale request is chained here. Its result arrives in the ON_SELL_EQUIPMENT_REPLY
				// branch.
				NetRequest.instance.requestSellEquipment((int)nowChooseEquipment.UID);
			}
		}  else if (notifyKind == eSubjectKind.ON_SELL_EQUIPMENT_REPLY) {			
		    // The amounts the server granted, as opposed to the preview computed in
		    // OnSelectEquipmentObject.
		    int sellEquipmentGold = (int)args[0];
		    int sellEquipmentBean = (int)args[1];
            
			EldaTor.AudioMgr.Instance.Play2DSound("a2d_sn1008");

			// Generate message
			string tmpStr = DefConst.DefString.SellSuccess;
			tmpStr+= String.Format("\n" + DefConst.DefString.GetGoldOfAmount, sellEquipmentGold);
			// The bean line is added only for a nonzero amount; gold is always listed.
			if (sellEquipmentBean != 0) {
				tmpStr+= String.Format("\n" + DefConst.DefString.GetBeanOfAmount, sellEquipmentBean);
			}
			EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(null, tmpStr, new string[] {DefConst.DefString.Confirm}, null);

			// PlayerData and UI Sold
			PlayerData.instance.gold += sellEquipmentGold;
			// Updates the local totals from the reply values, removes the sold equipment and
			// rebuilds from page 1.
			PlayerData.instance.bean += sellEquipmentBean;
			EldaTor.MainBaseBehaviour.procMgr.RefreshUserInfo();
			PlayerData.instance.equipmentMgr.RemoveEquipment(nowChooseEquipment.UID);
			_BackpackWnd.setPage(1);
		} else if (notifyKind == eSubjectKind.ON_EQUIPMENT_UPGRADE_REPLY) {
			// args[0] is the equipment before the upgrade and args[1] after it.
			Equipment oriEquipment = (Equipment)args[0];	// 升級前
			Equipment newEquipment = (Equipment)args[1];	// 升級後
			uint oriLevel = oriEquipment.level;
			uint newLevel = newEquipment.level;

			// 扣除
			Item[] costItem = oriEquipment.getUpgradeCostItem();
			// Cost layout: [0] is a material item, and the amounts of [1] and [2] are taken from
			// bean and gold, the same order AfterSelectEquipmentUpgrade checks. Costs come from
			// the pre-upgrade equipment. For example, a cost of 2 with 5 held leaves 3 in the
			// backpack.
			Item itemIfHave = PlayerData.instance.backpackMgr.GetItem (costItem[0].ID);
			if (itemIfHave != null) {
				itemIfHave.amount -= costItem[0].amount;
				PlayerData.instance.backpackMgr.UpdateItem(itemIfHave.ID, itemIfHave);
			}
			PlayerData.instance.bean -= (int)costItem[1].amount;
			PlayerData.instance.gold -= (int)costItem[2].amount;
			EldaTor.MainBaseBehaviour.procMgr.RefreshUserInfo();

			// update PlayerData and Show detail info
			PlayerData.instance.equipmentMgr.UpdateEquipment(newEquipment);
			_BackpackWnd.UpdateEquipmentInfo(newEquipment);

			// update PC if PC has equipment
			if (newEquipment.wearingCardUid != 0) {
		        // Only when the equipment is worn: the wearing card's slot field is replaced by
		        // the upgraded object.
		        PC wearingPC = PlayerData.instance.pcMgr.GetPC(newEquipment.wearingCardUid);
				UpdateRedisCache(wearingPC);
				// Position 1 is the weapon slot, 2 the armor slot and 3 the accessory slot; any
				// other value leaves the card unchanged.
				switch(newEquipment.position) {
					case 1:
						wearingPC.weaponEquipment = newEquipment;
						break;
					case 2:
						wearingPC.armorEquipment = newEquipment;
						break;
					case 3:
						wearingPC.accessoryEquipment = newEquipment;
						break;
				}
			}

			string str = String.Format(DefConst.DefString.EquipmentLevelChangeInfo, oriLevel, newLevel);
			// Closing this box runs CB_EquipmentUpgradeSuccess.
			EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(null, str, new string[]{DefConst.DefString.Close}, CB_EquipmentUpgradeSuccess);
		}
	}

	/// <summary>
	/// Reopens the upgrade popup for the same UID. The mode is still EQUIPMENT_UPGRADE, and the
	/// lookup by UID returns the upgraded entry stored by UpdateEquipment.
	/// </summary>
	private void CB_EquipmentUpgradeSuccess(DefConst.MsgBoxBtnID id) {
		EldaTor.MainBaseBehaviour.procMgr.ShowAchievementComplete(null);
		OnSelectEquipmentObject(nowChooseEquipment.UID);
	}
	
	/// <summary>
	/// chooseID 1 to 4 selects ITEMLIST, EQUIPMENTLIST, EQUIPMENT_UPGRADE or SELL_EQUIPMENT,
	/// matching the enum values. Any other id is ignored.
	/// </summary>
	public void OnSelectChooseObject(uint chooseID)
	{
		switch (chooseID) {
		case 2: // EQUIPMENTSITE
			SwitchToEquipmentListWindow();
			break;
		case 4: // EQUIPMENT_SELL
			SwitchToEquipmentSellListWindow();
			break;			
		case 1: // ITEMSITE
			SwitchToItemListWindow();
			break;
		case 3:
			SwitchToEquipmentUpgradeListWindow();
			break;
		default:
			break;
		}
	}
	
	public void OnSelectEquipmentObject(uint equipmentUID)
	{
		// The same tap means something different per mode: remove or inspect, attach or detach,
		// sell, or upgrade.
		switch (_now_WindowType) 
		{
		case WindowType.EQUIPMENTLIST:
			{
				Equipment targetEquipment = PlayerData.instance.equipmentMgr.GetEquipment(equipmentUID);
				// Worn equipment asks for confirmation before removal. Unworn equipment is handed
				// to the CheckList process together with the select-equipment open type.
				if (targetEquipment.wearingCardUid != 0) {
					string[] saLabel = new string[2];
					saLabel[0] = DefConst.DefString.Confirm;
					saLabel[1] = DefConst.DefString.Cancel;
					nowChooseEquipment = targetEquipment;
					EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.EquipmentInUse, saLabel, AfterSelectEquipmentRemove);
				} else {
					ArrayList tmpSendList = new ArrayList();
					tmpSendList.Add(EldaTor.DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT);
					tmpSendList.Add(targetEquipment);
					parList = tmpSendList;
					EldaTor.MainBaseBehaviour.procMgr.pushAndSwitchToProc(EldaTor.eProcID.CheckList, parList);
				}		
			}
			break;
		case WindowType.CHOOSE_EQUIPMENT:
			Equipment chooseEquipment = PlayerData.instance.equipmentMgr.GetEquipment(equipmentUID);
			if (chooseEquipment != null) {
				nowChooseEquipmentUid = (int)equipmentUID;
				string[] msgBox = new string[2];
				// The button reads Detach when the tapped equipment is the one already worn in the
				// slot, otherwise Attach.
				if (wearingEquipmentUid == (int)equipmentUID) {
					msgBox[0] = DefConst.DefString.Detach;
				} else {
					msgBox[0] = DefConst.DefString.Attach;
				}
				msgBox[1] = DefConst.DefString.Close;
				EldaTor.MainBaseBehaviour.procMgr.ShowEquipmentInfo(chooseEquipment, msgBox, AfterSelectEquipmentObject);
			}
			break;
		case WindowType.SELL_EQUIPMENT:
			{							
				Equipment selectEquipment = PlayerData.instance.equipmentMgr.GetEquipment(equipmentUID);
				nowChooseEquipment = selectEquipment;
				// These are preview amounts shown for confirmation; the sell reply supplies the
				// final figures.
				int sellGold = nowChooseEquipment.calculateEquipmentGold();
				int sellBean = nowChooseEquipment.calculateEquipmentBean();				
				 
				string tmpStr = DefConst.DefString.EquipmentSellConfirm;
				tmpStr+= String.Format("\n" + DefConst.DefString.CanGetGoldOfAmount, sellGold);
				if (sellBean != 0) {
					tmpStr+= String.Format("\n" + DefConst.DefString.CanGetBeanOfAmount, sellBean);
				}
				// Rarity 3 or higher adds an extra warning line to the confirmation.
				if (selectEquipment.rarity >= 3) {
					tmpStr += "\n" + DefConst.DefString.SellEquipmentOverRare;
				}
            	EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(null, tmpStr, new string[]{DefConst.DefString.Confirm, DefConst.DefString.Cancel}, AfterSelectEquipmentSell);
			}			
			break;
		case WindowType.EQUIPMENT_UPGRADE:
			Equipment upgradeEquipment = PlayerData.instance.equipmentMgr.GetEquipment(equipmentUID);
			nowChooseEquipment = upgradeEquipment;
			// The popup's button result is routed to AfterSelectEquipmentUpgrade.
			_BackpackPopupWnd.ShowBackpackPopup(upgradeEquipment, AfterSelectEquipmentUpgrade);
			break;
		}
	}
	
	/// <summary>
	/// BTN1 (Attach or Detach) pops back to the calling process with [EQUIPMENT, position type,
	/// chosen uid]. Other buttons just close.
	/// </summary>
	private void AfterSelectEquipmentObject(DefConst.MsgBoxBtnID index)
	{
		switch (index) 
		{
		case DefConst.MsgBoxBtnID.BTN1:
			ArrayList nextParam = new ArrayList(); 
          	nextParam.Add(DefConst.CardInfoParamType.EQUIPMENT);
			nextParam.Add(nowChooseEquipmentPositionType);
			nextParam.Add(nowChooseEquipmentUid);
			EldaTor.MainBaseBehaviour.procMgr.popAndSwitchToProc(nextParam, false);
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		default:
			break;
		}
	}
	
	private void AfterSelectEquipmentRemove(DefConst.MsgBoxBtnID index)
	{
		switch (index) {
		case DefConst.MsgBoxBtnID.BTN1:

			// 呼叫卸除EQUIPMENT的API
			equipPC = PlayerData.instance.pcMgr.GetPC(nowChooseEquipment.wearingCardUid);
			nowChooseEquipment.setWearing(nowChooseEquipment.position, equipPC);

			// equip0 = {uid:cardUID, ...}
			Dictionary<uint, uint> equipDictionary1 = new Dictionary<uint, uint>();
			equipDictionary1.Add(nowChooseEquipment.UID, nowChooseEquipment.wearingCardUid);

			// show waiting circle
            EldaTor.MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
            NetRequest.instance.requestEquipWithEquipment(equipDictionary1);
			
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		default:
			break;
		}
	}
	
	private void AfterSelectEquipmentSell(DefConst.MsgBoxBtnID index)
	{
		switch (index){
		case DefConst.MsgBoxBtnID.BTN1:
			// Worn equipment is first taken off through an equip request; the equip reply then
			// sends the sale because the mode is SELL_EQUIPMENT. Unworn equipment is sold
			// directly.
			if(nowChooseEquipment.wearingCardUid != 0){
				// 呼叫卸除EQUIPMENT的API
				equipPC = PlayerData.instance.pcMgr.GetPC(nowChooseEquipment.wearingCardUid);
				nowChooseEquipment.setWearing(nowChooseEquipment.position, equipPC);

				// equip0 = {uid:cardUID, ...}
				Dictionary<uint, uint> equipDictionary1 = new Dictionary<uint, uint>();
				equipDictionary1.Add(nowChooseEquipment.UID, nowChooseEquipment.wearingCardUid);

				// show waiting circle
				EldaTor.MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
				NetRequest.instance.requestEquipWithEquipment(equipDictionary1);
			} else {
				NetRequest.instance.requestSellEquipment((int)nowChooseEquipment.UID);
			}
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		default:
			break;
		}
	}
	
	private void AfterSelectEquipmentUpgrade(DefConst.MsgBoxBtnID index)
	{
		switch (index){
		case DefConst.MsgBoxBtnID.BTN1:
			// Counts as fully maxed when the player level is at least the table count minus one
			// and the equipment has caught up. For example, with 51 rows, player 50 and equipment
			// 50 show the max message, while player 30 and equipment 30 fall through to the next
			// check.
			if (PlayerData.instance.level >= DesignTableMgr.Instance.GetPlayerInfoDataCount() - 1 && nowChooseEquipment.level >= PlayerData.instance.level) {
				// playerLevel reach max, and equipmentLevel == playerLevel
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.EquipmentLevelisMax, new string[]{DefConst.DefString.Confirm}, null);
				return;
			}
			// Equipment cannot be upgraded past the player's level.
			if (nowChooseEquipment.level >= PlayerData.instance.level) {
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.EquipmentLevelReachPlayerLevel, 
				                                              new string[]{DefConst.DefString.Confirm}, null);
				return;
			}

            uint itemNowAmount = 0;
            string scMassage = null;

            // get cost item
            Item[] costItem = nowChooseEquipment.getUpgradeCostItem();

			// 特殊需要的道具
            itemNowAmount = PlayerData.instance.backpackMgr.GetItem(costItem[0].ID) == null ? 0 : PlayerData.instance.backpackMgr.GetItem(costItem[0].ID).amount;
            if (costItem[0].amount > itemNowAmount) {
				// 設定feed out 的訊息
				if (nowChooseEquipment.position == 1) {
					scMassage = DefConst.DefString.NotEnoughItem3004;	// "卓木猴晶石不足"
				} else if (nowChooseEquipment.position == 2) {
					scMassage = DefConst.DefString.NotEnoughItem3003;	// "斯可特塔血鑽不足";
				}
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(null, scMassage, new string[]{DefConst.DefString.Close}, null);
				return;
			}
			
			// 豆豆 需求
			itemNowAmount = (uint)PlayerData.instance.bean;
			if (costItem[1].amount > itemNowAmount) {
				scMassage = DefConst.DefString.NoEnoughBean;
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(null, scMassage, new string[]{DefConst.DefString.Close}, null);
				return;
			}
			
			// 金幣需求
			itemNowAmount = (uint)PlayerData.instance.gold;
			if (costItem[2].amount > itemNowAmount) {
				scMassage = DefConst.DefString.GoldNotEnough;
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(null, scMassage, new string[]{DefConst.DefString.Close}, null);
				return;
			}

			// 確認要進化
			string str = DefConst.DefString.CheckEquipmentUpgrade;
			// A second confirmation; only its BTN1 sends the upgrade request.
			EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(null, str, 
				new string[]{DefConst.DefString.Confirm, DefConst.DefString.Close}, AfterUpgradeDoubleCheck);
            break;
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		default:
			break;
		}		
	}

	private void AfterUpgradeDoubleCheck(DefConst.MsgBoxBtnID index)
	{
		switch (index)
		{
		case DefConst.MsgBoxBtnID.BTN1:
			// The result arrives as ON_EQUIPMENT_UPGRADE_REPLY.
			NetRequest.instance.requestUpgradeEquipment(nowChooseEquipment.UID);
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Shows the item tapped in the window. The box's button result goes to the window's
	/// requestUseItemObj.
	/// </summary>
	public void OnSelectItemObject()
	{
		Item _targetItemObj = _BackpackWnd.targetItemObj;
		string[] msgBox;

		// Types 1 and 6 get only a Close button.
		bool showUseBtn = true;
		if(_targetItemObj.type == 6) {
			showUseBtn = false;
		}
		if(_targetItemObj.type == 1) {
			showUseBtn = false;
		}
		if (showUseBtn) {
			msgBox = new string[2];
			msgBox[0] = DefConst.DefString.Use;
			msgBox[1] = DefConst.DefString.Close;
		} else {
			msgBox = new string[1];
			msgBox[0] = DefConst.DefString.Close;
		}
		// For these types the box shows the cannot-sell text in place of sellPrice.
		if (_targetItemObj.type == 4
			|| _targetItemObj.type == 8
			|| _targetItemObj.type == 7
			|| _targetItemObj.type == 1
			|| _targetItemObj.type == 6
            || _targetItemObj.type == 9) {
			EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(
				_targetItemObj.name, 
				DefConst.DefString.SalePrice + DefConst.DefString.CantSell + "\n" + _targetItemObj.description, 
				msgBox, 
				_BackpackWnd.requestUseItemObj
			);
		} else {
			EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(
				_targetItemObj.name, 
				DefConst.DefString.SalePrice + _targetItemObj.sellPrice + "\n" + _targetItemObj.description,
				msgBox, 
				_BackpackWnd.requestUseItemObj
			);
		}
	}

	// 更新Redis快取，在PC更新的時候調用
	// NetRequest.UPDATE_PLAYER_DATA_CACHE
    // NetRequest.UPDATE_ARENA_DECK_CACHE
    private void UpdateRedisCache(PC showData)
    {		
        // 更新 Redis cache data
        if (showData.UID == PlayerData.instance.deckMgr.GetHelperUID())
        {
            // The helper card's data is cached for the player, so a change to it triggers a
            // player-cache refresh.
            NetRequest.instance.requestUpdatePlayerCache();
        }
        
        // 更新 Redis Arena deck data
        bool isInArenaDeck = false;
        // Scans row 3 of the deck table, columns 0 to 5, as the arena deck. The first match stops
        // the loop, so at most one arena-cache request is sent.
        int[,] Decks = PlayerData.instance.deckMgr.GetDecks();
        for (int i = 0; i < 6; ++i)
        {
            int tempUid = Decks[3, i];

            if (showData.UID == (uint)tempUid)
            {
                isInArenaDeck = true;
                break;
            }
        }
        if (isInArenaDeck)
        {
            NetRequest.instance.requestUpdateArenaDeckCache();
        }
    }	

	/// <summary>
	/// A message-box callback; the button id is ignored and the screen returns to the chooser.
	/// </summary>
	public void NoEquipToUpgrade(DefConst.MsgBoxBtnID btnId)
	{
		SwitchToChooseListWindow();
	}

    /// <summary>
    /// The equip path used when the screen was opened from a card's info. Worn equipment gets the
    /// same removal confirmation as the equipment list.
    /// </summary>
    public void onClickSelectEquipmentCard(uint equipmentUID)
    {
        Equipment targetEquipment = PlayerData.instance.equipmentMgr.GetEquipment(equipmentUID);
        nowChooseEquipment = targetEquipment;        

        if (targetEquipment.wearingCardUid != 0)
        {
            string[] saLabel = new string[2];
            saLabel[0] = DefConst.DefString.Confirm;
            saLabel[1] = DefConst.DefString.Cancel;
            
            EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.EquipmentInUse, saLabel, AfterSelectEquipmentRemove);
        }
        else
        {
            // The target card comes from the id passed in ReadParamater.
            equipPC = PlayerData.instance.pcMgr.GetPC(cardIdFromCardInfo);

            // 檢查卡的稀有度
            if (equipPC.nowRare < targetEquipment.rarity)
            {
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, 
                DefConst.DefString.CardRarityNotEnough,
                    new string[] { DefConst.DefString.Confirm }, null);
                return;
            }
            
            // 檢查穿戴部位的裝備是否相同
            int tmpEquipmentID = equipPC.GetEquipmentIDByPosition((int)targetEquipment.position);
            

            // 設定裝備穿裝位置
            Dictionary<uint, uint> equipDictionary1 = new Dictionary<uint, uint>();
            // Assigns the equipment to equipPC's slot locally, then sends UID → wearingCardUid.
            // The equip reply refreshes the info and caches.
            targetEquipment.setWearing(targetEquipment.position, equipPC);
            equipDictionary1.Add(targetEquipment.UID, targetEquipment.wearingCardUid);

            // show waiting circle
            EldaTor.MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
            NetRequest.instance.requestEquipWithEquipment(equipDictionary1);
        }
    }

	#region Switch Window
	/// <summary>
	/// Every Switch method locks both global and window input, sets the slide direction to "Right"
	/// and slides out. The matching Really callback sets the mode, page 1 and direction "Left",
	/// then slides in and unlocks.
	/// </summary>
	private void SwitchToChooseListWindow()
	{
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_BackpackWnd.LockInput();
		_BackpackWnd._changePageOffsetDirection = "Right";
		_BackpackWnd.transformSceneOut(ReallySwitchToChooseListWindow);
	}
	
	private void SwitchToEquipmentListWindow()
	{
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_BackpackWnd.LockInput();
		_BackpackWnd._changePageOffsetDirection = "Right";
		_BackpackWnd.transformSceneOut(ReallySwitchToEquipmentListWindow);
	}

	private void SwitchToEquipmentSellListWindow()
	{
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_BackpackWnd.LockInput();
		_BackpackWnd._changePageOffsetDirection = "Right";
		_BackpackWnd.transformSceneOut(ReallySwitchToEquipmentSellListWindow);
	}
	
	private void SwitchToItemListWindow()
	{
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_BackpackWnd.LockInput();
		_BackpackWnd._changePageOffsetDirection = "Right";
		// Leaving the reveal plays the performance window's exit instead of the list slide-out.
		if (_now_WindowType != WindowType.CARD_PERFORMANCE) {
			_BackpackWnd.transformSceneOut(ReallySwitchToItemListWindow);
		} else {
			_ShopPerformanceWnd.leavePerformance(ReallySwitchToItemListWindow);
		}
	}
	
	/// <summary>
	/// Locks only global input; ReallySwitchToGetCardPerformance unlocks it.
	/// </summary>
	public void SwitchToGetCardPerformance() 
	{
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_BackpackWnd.transformSceneOut(ReallySwitchToGetCardPerformance);
	}

	private void SwitchToEquipmentUpgradeListWindow()
	{
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_BackpackWnd.LockInput();
		_BackpackWnd._changePageOffsetDirection = "Right";
		_BackpackWnd.transformSceneOut(ReallySwitchToEquipmentUpgradeListWindow);
	}
	#endregion Switch Window
	
	#region  Switch Window Callback
	private void ReallySwitchToChooseListWindow()
	{
		_now_WindowType = WindowType.CHOOSELIST;
		_BackpackWnd.setPage(1);
		_BackpackWnd._changePageOffsetDirection = "Left";
		_BackpackWnd.transformSceneIn(AfterTransformSceneUnlockInput);
	}
	
	private void ReallySwitchToEquipmentListWindow()
	{
		_now_WindowType = WindowType.EQUIPMENTLIST;
		_BackpackWnd.setPage(1);		
		_BackpackWnd._changePageOffsetDirection = "Left";
		_BackpackWnd.transformSceneIn(AfterTransformSceneUnlockInput);
	}

	private void ReallySwitchToEquipmentSellListWindow()
	{
		_now_WindowType = WindowType.SELL_EQUIPMENT;
		_BackpackWnd.setPage(1);
		_BackpackWnd._changePageOffsetDirection = "Left";
		_BackpackWnd.transformSceneIn(AfterTransformSceneUnlockInput);
	}
	
	private void ReallySwitchToItemListWindow()
	{
		_now_WindowType = WindowType.ITEMLIST;
		_BackpackWnd.setPage(1);		
		_BackpackWnd._changePageOffsetDirection = "Left";
		_BackpackWnd.transformSceneIn(AfterTransformSceneUnlockInput);
	}
	
	/// <summary>
	/// The data is handed over before sliding in, and the reveal starts from the slide-in callback.
	/// The title bar has no return button until PerformEnd adds one.
	/// </summary>
	private void ReallySwitchToGetCardPerformance()
	{
		_now_WindowType = WindowType.CARD_PERFORMANCE;
		EldaTor.MainBaseBehaviour.procMgr.ShowMainTitleBarByType(showItem.name, DefConst.TitleBtnType.NONE, DefConst.TitleBtnType.NONE, null, null);
		_ShopPerformanceWnd.SettingPerformanceData(getCardList, haveCardIDList, OnClickIcon, PerformEnd, null, null);
		_BackpackWnd.transformSceneIn(StartPerformance);
		EldaTor.MainBaseBehaviour.procMgr.UnLockInput(null);
	}

	public void StartPerformance()
	{
		_ShopPerformanceWnd.ShowPerformanceAction1();
	}

	private void PerformEnd()
	{
		EldaTor.MainBaseBehaviour.procMgr.ShowMainTitleBarByType(showItem.name, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, ()=>SwitchToItemListWindow(), null);
	}

	/// <summary>
	/// key is an index into getCardList.
	/// </summary>
	public void OnClickIcon(int key) 
	{
		OpenCardInfo(getCardList[key], DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE, eProcID.CardList_ViewCardInfo, DefConst.CardInfoOpenWndType.CARDINFO);
	}
	
	private void ReallySwitchToEquipmentUpgradeListWindow()
	{
		_now_WindowType = WindowType.EQUIPMENT_UPGRADE;
		_BackpackWnd.setPage(1);
		_BackpackWnd._changePageOffsetDirection = "Left";
		_BackpackWnd.transformSceneIn(AfterTransformSceneUnlockInput);
	}
	
	private void AfterTransformSceneUnlockInput()
	{
		EldaTor.MainBaseBehaviour.procMgr.UnLockInput(null);
		_BackpackWnd.UnlockInput();
	}
	#endregion Switch Window Callback
	
	/// <summary>
	/// Sets isFromCardInfo so InitSetting restores the reveal on return. Parameters are [SHOP,
	/// chosen card, all drawn cards, open type, window type].
	/// </summary>
	private void OpenCardInfo(PC showData, EldaTor.DefConst.CardInfoOpenType cardInfoOpenType,
                                  EldaTor.eProcID procID_, DefConst.CardInfoOpenWndType cardInfoWndType)
	{
		isFromCardInfo = true;
		
		ArrayList nextParam = new ArrayList();
		nextParam.Add(EldaTor.DefConst.CardInfoParamType.SHOP);
		nextParam.Add(showData);
		nextParam.Add(getCardList);
		nextParam.Add(cardInfoOpenType);
		nextParam.Add(cardInfoWndType);
		
		EldaTor.MainBaseBehaviour.procMgr.pushAndSwitchToProc(procID_, nextParam);
	}
	
	/// <summary>
	/// Back behaviour depends on the mode. CARD_PERFORMANCE reaches the default and only logs,
	/// since the title bar handles return there.
	/// </summary>
	public void OnSelectBackBtn()
	{
		switch (_now_WindowType) {
			case WindowType.CHOOSELIST:
				ArrayList nextParam = new ArrayList();
				EldaTor.MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage, nextParam);
				break;
			case WindowType.EQUIPMENTLIST:
				// When an equip happened, equipPC is set and the caller is reopened on that card
				// with ViewCard; otherwise it is a plain pop.
				if (isEquipWithCardInfo) {
					// 回到原來的卡片裝備頁面
					isEquipWithCardInfo = false;
					if (equipPC != null) {
						ArrayList tmpParam = new ArrayList(); 
          				tmpParam.Add(EldaTor.DefConst.CardInfoParamType.ViewCard);
          				tmpParam.Add(equipPC);
          				MainBaseBehaviour.procMgr.popAndSwitchToProc(tmpParam, false);
						equipPC = null;
					} else {
						MainBaseBehaviour.procMgr.popAndSwitchToProc(null, false);
					}
					
				} else {
					SwitchToChooseListWindow();
				}
				break;
			case WindowType.ITEMLIST:
		  	case WindowType.EQUIPMENT_UPGRADE:
		  	case WindowType.SELL_EQUIPMENT:
				SwitchToChooseListWindow();
				break;
			case WindowType.CHOOSE_EQUIPMENT:
				EldaTor.MainBaseBehaviour.procMgr.popAndSwitchToProc(null, false);
				break;
			default:
				DLog.Error("The BackBtn Type is not exist.");
				break;
		}
	}

	/// <summary>
	/// Framework-driven slide-out; procMgr is told when the animation finishes.
	/// </summary>
	protected override void V_TransformSceneOut()
	{
		_BackpackWnd._changePageOffsetDirection = "Right";
		_BackpackWnd.transformSceneOut(finishTransformSceneOut);
	}
	
	private void finishTransformSceneOut()
	{
		EldaTor.MainBaseBehaviour.procMgr.finishTransformSceneOut();
	}
	
	protected override void V_TransformSceneIn()
	{
		_BackpackWnd._changePageOffsetDirection = "Left";
		_BackpackWnd.transformSceneIn(finishTransformSceneIn);
	}

	/// <summary>
	/// After the framework slide-in, a nonzero wearingEquipmentUid opens that equipment's info box
	/// right away. AfterSelectEquipmentObject handles the answer.
	/// </summary>
	private void finishTransformSceneIn()
	{
		EldaTor.MainBaseBehaviour.procMgr.finishTransformSceneIn();
		if (wearingEquipmentUid != 0) {
			Equipment nowChooseEquipment = PlayerData.instance.equipmentMgr.GetEquipment((uint)wearingEquipmentUid);
			if (nowChooseEquipment != null) {
				nowChooseEquipmentUid = wearingEquipmentUid;

				string[] msgBox = new string[2];
				if (wearingEquipmentUid == 0) {
					msgBox[0] = DefConst.DefString.Attach;
				} else {
					msgBox[0] = DefConst.DefString.Detach;
				}
				msgBox[1] = DefConst.DefString.Close;

				EldaTor.MainBaseBehaviour.procMgr.ShowEquipmentInfo(nowChooseEquipment, msgBox, AfterSelectEquipmentObject);
			}
		}		
	}
	
	/// <summary>
	/// Input locks from the framework are forwarded to the backpack window.
	/// </summary>
	protected override void V_LockInput()
	{
		_BackpackWnd.LockInput();
	}
	
	protected override void V_UnlockInput()
	{
		_BackpackWnd.UnlockInput();
	}
}
