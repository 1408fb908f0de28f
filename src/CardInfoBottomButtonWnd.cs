/*
 * Drives the bottom action bar of a card screen whose logic lives in a ProcCardInfo. V_Create
 * loads child widgets from the "CardInfo_Bottom" prefab, so it must run before any setter, or
 * their cached fields are still null. Clicks on the confirm and cancel buttons go straight to the
 * parent proc. The parent then calls back in to show or hide parts of the bar for its current mode
 * (_nowWnd), grey out the confirm button when no material is chosen, and colour the cost and
 * material counts red when the player falls short.
 */
using UnityEngine;
using System;
using EldaTor;


public class CardInfoBottomButtonWnd :WndBase 
{
    private GameObject bottomUpgrade;
	private UISprite _CardInfoBottomBg;
	private int enableBgDepth;
	private int disableBgDepth;
    private bool enable;
	private GameObject _decideBtn;
	private UISprite _decideBtnBg;
	private GameObject _cancelBtn;
	private UILabel _coinNum;
	private UISprite _coinSprite;
	private UILabel _materiaNum;
	private UISprite _attributeSprite;
	private ProcCardInfo _parentProc;
	/// <summary>
	/// The `as` cast yields null when proc is not a ProcCardInfo, and every later call through
	/// _parentProc would then throw NullReferenceException.
	/// </summary>
	public CardInfoBottomButtonWnd(EldaTor.ProcBase proc) : base(proc){
		_prefabName = "CardInfo_Bottom";
		_anchor = UIAnchor.Side.Bottom;
		_bUIRoot = false;
		_pixelPerfect = false;	
		_parentProc = _proc as ProcCardInfo;
	}

	/// <summary>
	/// Reads and writes go to the parent's field, so this window and the proc share one card
	/// record.
	/// </summary>
	PC showData
	{
		get{return _parentProc.showData;}
		set{_parentProc.showData = value;}
	}

	protected override void V_Create()
	{
        bottomUpgrade = _panelGameObj.transform.Find("BottomUpgrade").gameObject;

		_CardInfoBottomBg = bottomUpgrade.transform.FindChild("CardInfo_Background").GetComponent<UISprite>();
		// The original depth is kept so setEnable can restore it; with a starting depth of 5, a
		// disabled bar draws at 8.
		enableBgDepth = _CardInfoBottomBg.depth;
		disableBgDepth = _CardInfoBottomBg.depth + 3;
        enable = true;

		_decideBtn = bottomUpgrade.transform.Find("Btn_OK").gameObject;
        _decideBtnBg = _decideBtn.GetComponent<UISprite>();

		_cancelBtn = bottomUpgrade.transform.Find("Btn_Cancel").gameObject;

        _coinNum = bottomUpgrade.transform.Find("DataInfo/Text_CoinNum").GetComponent<UILabel>();

        _coinSprite = bottomUpgrade.transform.Find("DataInfo/Sprite_Coin").GetComponent<UISprite>();
		AssignUISpriteAtlas("iat101", "Icon", _coinSprite, true);
 
		_materiaNum = bottomUpgrade.transform.Find("DataInfo/Text_MateriaNum").GetComponent<UILabel>();

        _attributeSprite = bottomUpgrade.transform.Find("DataInfo/Sprite_Attribute").GetComponent<UISprite>();
	}
	
	protected override void V_Destroy()
	{
	}
	
	protected override void V_postVisible(bool bVisible){}
	
	/// <summary>
	/// Always returns false. The input-lock check comes first, so locked clicks neither play a
	/// sound nor reach the proc.
	/// </summary>
	protected override bool V_OnNguiWndEvent(aNguiEvent e) {
		
		if(EldaTor.MainBaseBehaviour.procMgr.IsLockInput()){
			return false;
		}
		
		if (e.eventType == NguiEventType.onClick && e.fromGameObj != null) {
			// The sound plays for any clicked object in this window, before the decide and cancel
			// buttons are matched.
			AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
			
			if (e.fromGameObj == _decideBtn) {
                _parentProc.onClickDecide();
			}
			else if(e.fromGameObj == _cancelBtn){
				_parentProc.onClickCancel ();
			}
		}
		return false;
	}

	/// <summary>
	/// Handles a message-box result: BTN1 starts skill learning, BTN2 does nothing, and any other
	/// index is logged as an error.
	/// </summary>
	private void AfterClickSkillUpgrade(DefConst.MsgBoxBtnID index)
	{
		
		switch(index){
		case DefConst.MsgBoxBtnID.BTN1:
			_parentProc.onClickSkillLearn();
			
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			
			break;
		default:
			DLog.Error("Click MsgBox Btn Error , No this Btn Index");
			break;
		}
		
	}

	/// <summary>
	/// True only when the card has a nonzero UID and its design-table entry has a nonzero
	/// formulaId.
	/// </summary>
	private bool checkCardUpgradeEnable(){
		if(showData.UID != 0){
			int formulaId = DesignTableMgr.Instance.GetCardData(showData.CardID).formulaId;
			if(formulaId == 0){
                return false;
			}
			else{
				return true;
			}
		}
		return false;
	}
	
	public void setEnable(bool bEnable){
        enable = bEnable;
		if(enable){
			_CardInfoBottomBg.depth = enableBgDepth;
		}
		else{
			_CardInfoBottomBg.depth = disableBgDepth;
		}
	}

    public void setCoinNum(int cost)
    {
        // Red means gold minus cost is negative: gold 100 and cost 150 give -50 (red), while gold
        // 150 and cost 150 give 0 (normal colour).
        if (PlayerData.instance.gold - cost < 0)
        {
            _coinNum.color = Color.red;
        }
        else
        {
            _coinNum.color = new Color(251f / 255f, 1f, 214f / 255f, 1f);
        }
        _coinNum.text = cost.ToString();
    }

    public void setBtnEnable()
    {
        // Upgrade modes enable the button if any of the MATERIAL_SLOTS entries in row 0 is
        // positive. Evolution and skill-learn modes check only slot 0. Turning the collider off
        // stops NGUI clicks as well as greying the button.
        switch (_parentProc._nowWnd)
        {
            case DefConst.CardInfoOpenWndType.CARDUPGRADE:
            case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
                
                for (int i = 0; i < ProcCardInfo.MATERIAL_SLOTS; i++)
                {
                    if (_parentProc.materialData[0, i] > 0)
                    {
                        _decideBtnBg.color = Color.white;
                        _decideBtn.collider.enabled = true;
                        return;
                    }
                }
                _decideBtnBg.color = Color.gray;
                _decideBtn.collider.enabled = false;
                break;

            case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
            case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:

                if (_parentProc.materialData[0, 0] > 0)
                {
                    _decideBtnBg.color = Color.white;
                    _decideBtn.collider.enabled = true;
                }
                else
                {
                    _decideBtnBg.color = Color.gray;
                    _decideBtn.collider.enabled = false;
                }
                break;

            default:
                DLog.Error("ProcCardInfo WndType Error");
                break;
        }
    }

	public void SetBottomBtnObjVisible()
	{
		// Both material widgets are hidden first, so only POTENTIAL mode with a set potentialType
		// shows them again. An unknown mode leaves bottomUpgrade in whatever state it had before.
		_materiaNum.gameObject.SetActive(false);
		_attributeSprite.gameObject.SetActive(false);
		switch(_parentProc._nowWnd)
		{
		case DefConst.CardInfoOpenWndType.CARDINFO:
			bottomUpgrade.SetActive(false);
			break;
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:	//强化
		case DefConst.CardInfoOpenWndType.CARDEVOLUCTION://进化
		case DefConst.CardInfoOpenWndType.CARDSKILLLEARN://学习技能
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE://升级技能
			bottomUpgrade.SetActive(true);

			break;
		case DefConst.CardInfoOpenWndType.POTENTIAL://潜力提升
			if (_parentProc.potentialType != -1)
			{
				_materiaNum.gameObject.SetActive(true);
				_attributeSprite.gameObject.SetActive(true);
			}
			bottomUpgrade.SetActive(true);
			break;
		default:
			DLog.Error ("ProcCardInfo WndType Error");
			break;
		}
	}

	public void SetPotentialMateria(int type)
	{
		_materiaNum.gameObject.SetActive(true);
		_attributeSprite.gameObject.SetActive(true);
		// Any type other than 1 gets the second sprite.
		if(type == 1) //发力
		{
			AssignUISpriteAtlas("iba201", "Icon", _attributeSprite, true);
		}
		else //保持
		{
			AssignUISpriteAtlas("iba101", "Icon", _attributeSprite, true);
		}
	}

	public void SetPotentialMateriaNum(int num)
	{
		if(CheckMateriaEnough(num))
		{
			_materiaNum.color = new Color(251f/255f,1f,214f/255f,1f);
		}
		else
		{
			_materiaNum.color = Color.red;
		}
		_materiaNum.text = num.ToString();
	}

	private bool CheckMateriaEnough(int num)
	{
		// A cost of zero counts as enough even without the item. A potentialType other than 1 or 2
		// leaves item null, so any nonzero cost is then too much. For example, an amount of 3
		// against num 5 returns false and SetPotentialMateriaNum colours the count red.
		if(num == 0)
		{
			return true;
		}
		Item item = null;
		if(_parentProc.potentialType == 1)
		{
			item = PlayerData.instance.backpackMgr.GetItem(3001);
		}
		else if(_parentProc.potentialType == 2)
		{
			item = PlayerData.instance.backpackMgr.GetItem(3002);
		}
		
		if(item != null && item.amount >= num)
		{
			return true;
		}

		return false;
	}

	public void SetEducationButton(string name)
	{
		// A name that matches no case registers nothing with the education manager.
		switch(name)
		{
		case "ok_Upgrade":
			PlayerData.instance.educationMgr.NeedToTouch(_decideBtn, _parentProc.Edu_PerformUpgrade);
			break;
		case "ok_Evolve":
			PlayerData.instance.educationMgr.NeedToTouch(_decideBtn, _parentProc.Edu_PerformEvolve);
			break;
			
		}
	}

	/// <summary>
	/// Forwards straight to the proc without the input-lock check or click sound that
	/// V_OnNguiWndEvent applies.
	/// </summary>
	public void CB_clickUpgrade()
	{
		_parentProc.onClickUpgrade();
	}

	public void CB_clickEvolve()
	{
		_parentProc.onClickEvolve();
	}
}
