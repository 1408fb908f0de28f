using System.Collections;
using System.Collections.Generic;
using EldaTor;

/// <summary>
/// A card's screen: its info, or one of its operations (upgrade, evolve, skill learn, skill upgrade, potential) with
/// the material cards chosen for it, decided through the bottom bar.
/// </summary>
public class ProcCardInfo : ProcBase
{
	public const int MATERIAL_SLOTS = 6;

	public PC showData;
	public DefConst.CardInfoOpenWndType _nowWnd = DefConst.CardInfoOpenWndType.CARDINFO;
	public int[,] materialData = new int[2, MATERIAL_SLOTS];
	public int potentialType = -1;

	CardInfoBottomButtonWnd _bottomWnd;

	protected override void V_Proc_Create()
	{
		bEnableAddWnd = true;
		_bottomWnd = new CardInfoBottomButtonWnd(this);
		AddWnd("CardInfoBottomButtonWnd", _bottomWnd);
		bEnableAddWnd = false;
	}

	/// <summary>
	/// [ViewCard, card] or [SHOP, card, cards, open type, window type]; [EQUIPMENT, position, uid] comes back from the
	/// backpack: that piece goes on the card, or comes off when the card wears it.
	/// </summary>
	public override void ReadParamater(ArrayList tmpParList)
	{
		base.ReadParamater(tmpParList);
		DefConst.CardInfoParamType paramType = (DefConst.CardInfoParamType)tmpParList[0];
		if (paramType == DefConst.CardInfoParamType.ViewCard || paramType == DefConst.CardInfoParamType.SHOP)
			showData = (PC)tmpParList[1];
		if (paramType == DefConst.CardInfoParamType.SHOP)
			_nowWnd = (DefConst.CardInfoOpenWndType)tmpParList[4];
		if (paramType == DefConst.CardInfoParamType.EQUIPMENT)
		{
			Equipment equipment = PlayerData.instance.equipmentMgr.GetEquipment((uint)(int)tmpParList[2]);
			equipment.setWearing((uint)(DefConst.EquipmentPositionType)tmpParList[1], showData);
			Dictionary<uint, uint> equipDictionary = new Dictionary<uint, uint>();
			equipDictionary.Add(equipment.UID, equipment.wearingCardUid);
			MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
			NetRequest.instance.requestEquipWithEquipment(equipDictionary);
		}
	}

	public override void InitSetting()
	{
		materialData = new int[2, MATERIAL_SLOTS];
		potentialType = -1;
	}

	public override void Show()
	{
		MainBaseBehaviour.procMgr.ShowMainTitleBarByType(string.Empty, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, onClickCancel, null);
		_bottomWnd.Show();
		Refresh();
		ObserverLinker_Destroy();
		foreach (eNetCmd cmd in new eNetCmd[] { eNetCmd.NC_CARD_UPGRADE_REPLY, eNetCmd.NC_CARD_EVOLVE_REPLY, eNetCmd.NC_CARD_SKILL_LEARN_REPLY, eNetCmd.NC_CARD_SKILL_UPGRADE_REPLY, eNetCmd.NC_CARD_POTENTIAL_UPGRADE_REPLY })
			attachNetReplyObserver(NetReplyCollect.GetReplySubject(cmd).observer);
	}

	public override void Hide()
	{
		_bottomWnd.Hide();
		ObserverLinker_Destroy();
	}

	void Refresh()
	{
		if (_bottomWnd.createstate != (int)createstat.LOADEND)
			return;
		_bottomWnd.SetBottomBtnObjVisible();
		if (_nowWnd != DefConst.CardInfoOpenWndType.CARDINFO && _nowWnd != DefConst.CardInfoOpenWndType.POTENTIAL)
			_bottomWnd.setBtnEnable();
	}

	void SwitchWnd(DefConst.CardInfoOpenWndType wnd)
	{
		_nowWnd = wnd;
		materialData = new int[2, MATERIAL_SLOTS];
		Refresh();
	}

	public void onClickUpgrade()
	{
		SwitchWnd(DefConst.CardInfoOpenWndType.CARDUPGRADE);
	}

	public void onClickEvolve()
	{
		SwitchWnd(DefConst.CardInfoOpenWndType.CARDEVOLUCTION);
	}

	public void onClickSkillLearn()
	{
		SwitchWnd(DefConst.CardInfoOpenWndType.CARDSKILLLEARN);
	}

	/// <summary>
	/// Sends the request of the open mode with the chosen material cards.
	/// </summary>
	public void onClickDecide()
	{
		eNetCmd cmd;
		switch (_nowWnd)
		{
			case DefConst.CardInfoOpenWndType.CARDUPGRADE:
				cmd = eNetCmd.NC_CARD_UPGRADE;
				break;
			case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
				cmd = eNetCmd.NC_CARD_EVOLVE;
				break;
			case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
				cmd = eNetCmd.NC_CARD_SKILL_LEARN;
				break;
			case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
				cmd = eNetCmd.NC_CARD_SKILL_UPGRADE;
				break;
			case DefConst.CardInfoOpenWndType.POTENTIAL:
				cmd = eNetCmd.NC_CARD_POTENTIAL_UPGRADE;
				break;
			default:
				return;
		}
		int[] materials = new int[MATERIAL_SLOTS];
		for (int i = 0; i < MATERIAL_SLOTS; ++i)
			materials[i] = materialData[0, i];
		MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
		NetRequest.instance.requestCardOperation(cmd, showData.UID, materials, potentialType);
	}

	public void onClickCancel()
	{
		MainBaseBehaviour.procMgr.popAndSwitchToProc(null, false);
	}

	/// <summary>
	/// The tutorial's upgrade: card 1 takes the feed card 4 and goes up a level, without the server.
	/// </summary>
	public void Edu_PerformUpgrade()
	{
		PlayerData.instance.pcMgr.RemovePC(4);
		showData.UpdateAttrbuiteByLevelAndRare(showData.level + 1, showData.nowRare);
		PlayerData.instance.educationMgr.CheckNeedEducation();
	}

	/// <summary>
	/// The tutorial's evolution: card 1 takes its copy 4 and goes up a rarity, without the server.
	/// </summary>
	public void Edu_PerformEvolve()
	{
		PlayerData.instance.pcMgr.RemovePC(4);
		showData.UpdateAttrbuiteByLevelAndRare(showData.level, showData.nowRare + 1);
		PlayerData.instance.educationMgr.CheckNeedEducation();
	}

	public override void SetEducationButton(string name)
	{
		_bottomWnd.SetEducationButton(name);
	}

	protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
		materialData = new int[2, MATERIAL_SLOTS];
		Refresh();
	}
}
