/*
 * Loads and caches the effect prefabs a battle will need, as a lazily created singleton on top of
 * ObjectPoolBase. SetTeamData and DownloadEffectFromFightData walk cards, combinations and skills
 * down to effect rows. Each effect file name goes to AssignFxObj, which queues an asset bundle
 * download when a bundle version exists and otherwise pools a local prefab directly. LoadObjFromAB
 * then adds each fetched bundle's prefab to the pool. _TeamCard_Challenger and the base
 * ProtectedList are shared state: when an owner card is not in the remembered set, both are
 * cleared before loading.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EffectObjectPoolMgr : ObjectPoolBase
{
	public EffectObjectPoolMgr()
	{
		this._TeamCard_Challenger = new List<uint>();
	}

	static EffectObjectPoolMgr _effObjMgr = null;
	/// <summary>
	/// Created on first access and reused afterward.
	/// </summary>
	public static EffectObjectPoolMgr instance
	{
		get 
		{
			if( _effObjMgr == null )
			{
				_effObjMgr = new EffectObjectPoolMgr();
			}
			return _effObjMgr;
		}
	}
	
	protected override void LoadObjFromAB()
	{
		string tmpObjName = CurrentFetcherObjName;
		// Keeps only the part after the last slash, so "fx/boom" becomes "boom". A name with no
		// slash gives index 0 and stays whole.
		int index = tmpObjName.LastIndexOf("/") + 1;
		if( index >= 0 )
		{
			tmpObjName = tmpObjName.Substring(index);
		}
		
		// An error is only logged. Loading still proceeds from whatever bundle the fetcher holds.
		if( CurrentFetcher.error != string.Empty )
		{
			DLog.Error("Load effect obj error : " + CurrentFetcher.error);
		}

		GameObject go = null;
		if (CurrentFetcher.assetBundle != null)
		{
			go = CurrentFetcher.assetBundle.Load(tmpObjName, typeof(GameObject)) as GameObject;
		}	
		else
		{
			DLog.Error("!!! eff ab is null !!! strObjName : " + tmpObjName);

			DLog.Error("!!! eff ab is null !!! CurrentFetcher url : " + CurrentFetcher.url);
		}

		if( go != null )
		{
			// Stored inactive so that callers instantiate copies rather than showing the pooled
			// original.
			go.SetActive(false);

			if( !IsExist( tmpObjName ) )
				AddObjectToPool( tmpObjName, go );
		}
	}

	public void DestroyTempObject() 
	{
	}

	/// <summary>
	/// Queues effect assets for a team's cards, both skills of each card and their combination
	/// skills. For the owner team it returns early when every card ID is already remembered.
	/// Otherwise it resets the remembered IDs and ProtectedList and reloads everything. Non-owner
	/// teams are always processed.
	/// </summary>
	public void SetTeamData(gDefines.FightCard[] cardData, bool bOwnerTeam = false)
	{
		bool isAllNeedDownload = false;
		
		if( cardData == null )
			return;
		
		//由戰鬥中準備時判斷是否不同戰鬥，如果是進來重清
		if(bOwnerTeam)
		{
			for( int i = 0 ; i < cardData.Length ; ++i)
			{
				if(false == _TeamCard_Challenger.Contains( cardData[i].nCardID))
				{
					_TeamCard_Challenger.Clear();
					
					ProtectedList.Clear();
					
					isAllNeedDownload = true;		
					break;
				}
			}
		}
		else
		{
			isAllNeedDownload = true;
		}
		
		if( false == isAllNeedDownload )
		{
			return;
		}

		CardRow card = null;
		string[] keys = null;
		CombinationRow comData = null;
		
		for( int i = 0; i < cardData.Length; ++i )
        {
			if(bOwnerTeam)
			{
				// IDs are remembered before the non-positive check below, so zero IDs are recorded
				// too.
				_TeamCard_Challenger.Add(cardData[i].nCardID);
			}
			if( cardData[i].nCardID <= 0 )
				continue;
			
			card = DesignTableMgr.Instance.GetCardData( cardData[i].nCardID );
			if( card == null )
            {
				DLog.Error("EffectObjectPoolMgr->SetTeamData. CardRow data not found.");
				continue;
			}
			
			SetSkillData( card.skill1, bOwnerTeam );
			SetSkillData( card.skill2, bOwnerTeam );
			
			keys = card.combinationSkills.Split(',');
			// combinationSkills is a comma-separated list of combination IDs, with "0" meaning
			// none. Each entry is parsed with uint.Parse, which throws on non-numeric text.
			if( keys != null  && card.combinationSkills != "0"  && keys.Length > 0 )
            {
				for( int j = 0; j < keys.Length; ++j )
                {
					comData = DesignTableMgr.Instance.GetCombinationData( uint.Parse(keys[j]) );
					if( comData == null )
                    {
						DLog.Error("EffectObjectPoolMgr->SetTeamData. Combination data is null.");
						continue;
					}
				
					string strAtlasFile = EldaTor.WndBase.GetDownloadAtlasPath( comData.icon, "Icon");
					int i_UseAB = AbVersionHolder.Instance.GetAbVersion(AssetbundlePath.PatchHost + strAtlasFile);
					// A version of -1 means the atlas has no bundle, so nothing is downloaded for
					// it.
					if ( i_UseAB != -1 )
					{
						AtlasFetcherMgr.Instance.DownLoadAtlas(strAtlasFile);
					}
					
					SetSkillData( comData.skillId, bOwnerTeam );
				}
			}
		}
	}
	
	/// <summary>
	/// Queues effects for the skills used in the fight show records. A card missing from the
	/// remembered set clears the remembered IDs and ProtectedList. Player-side skills are loaded as
	/// protected; the fixed drop effects are queued last.
	/// </summary>
	public void DownloadEffectFromFightData(gDefines.FightCard[] cardData , System.Collections.ArrayList FightShowDatas)
	{
		if( cardData == null)
			return;
		
		if( FightShowDatas == null )
			return;

		for( int i = 0 ; i < cardData.Length ; ++i)
		{
			if(false == _TeamCard_Challenger.Contains( cardData[i].nCardID))
			{
				_TeamCard_Challenger.Clear();
				
				ProtectedList.Clear();
				break;		
			}
		}		
		
		gDefines.FightShow_Data fightshowData;
		for( int i = 0; i < FightShowDatas.Count; ++i )
        {
			fightshowData = FightShowDatas[i] as gDefines.FightShow_Data;
			if( fightshowData == null )
            {
				DLog.Error("FightShow data is null!");
				continue;
			}
			 
			int nSkill = fightshowData.nValue;
			// For a united skill, nValue is a combination ID and is mapped to that combination's
			// skillId before loading. Unknown IDs skip the record.
			if( fightshowData.act == gDefines.FightAct.UniteSkill )
            {
				CombinationRow comDef = DesignTableMgr.Instance.GetCombinationData((uint)fightshowData.nValue);
				if( comDef != null )
                {
					nSkill = comDef.skillId;
					string strAtlasFile = EldaTor.WndBase.GetDownloadAtlasPath( gDefines.GetAtlasName(comDef.icon), "Icon");
					int i_UseAB = AbVersionHolder.Instance.GetAbVersion(AssetbundlePath.PatchHost + strAtlasFile);
					if ( i_UseAB != -1 )
					{
						DLog.Debug("download 合體技圖檔 : " + strAtlasFile);
						AtlasFetcherMgr.Instance.DownLoadAtlas(strAtlasFile);
					}
                }
				else
                {
					DLog.Error("unite skill, but skill id not found. id = " + fightshowData.nValue);
					continue;
				}
			}
			
			if( fightshowData.align == gDefines.FightSide.Player )
				SetSkillData( nSkill, true );
			else
				SetSkillData( nSkill, false );
		}

		DownLoadDropEffect();
	}
	
	/// <summary>
	/// Resolves the skill's effectId to an EffectPartAll and scans a fixed 3 parts by 3 steps, nine
	/// step IDs. Each step ID whose effect row exists and has a file name is assigned from the "fx"
	/// path.
	/// </summary>
	public void SetSkillData(int nSkillID, bool bOwnerTeam = false)
	{
		if( nSkillID <= 0 )
			return;

		SkillRow skillData = null;
		skillData = DesignTableMgr.Instance.GetSkillData( (uint)nSkillID );
		if( skillData == null )
		{
			DLog.Error("EffectObjectPoolMgr->SetTeamData. Skill data is null.");
			return;
		}
		
		gDefines.EffectPartAll effectPart;
		effectPart = DesignTableMgr.Instance.GetEffectShowParse((uint)skillData.effectId);
		if( effectPart == null )
		{
			DLog.Error("EffectObjectPoolMgr->SetTeamData. effPartAll data is null.");
			return;
		}
		
		uint id = 0;
		for( int nPartCount = 0; nPartCount < 3; ++nPartCount )
        {
			for( int nStepCount = 0; nStepCount < 3; ++nStepCount )
            {
				id = (uint)effectPart.parts[nPartCount].steps[nStepCount].nID;
				EffectRow effDef = DesignTableMgr.Instance.GetEffectData(id);
				if( effDef == null )
					continue;
	
				if( effDef.filename == string.Empty )
                {
					DLog.Error("EffectObjectPoolMgr->SetTeamData. effDef.filename is null.");
					continue;
				}
				
				AssignFxObj( effDef.filename, "fx", bOwnerTeam );
			}
		}
	}
	
	private void DownLoadDropEffect()
	{
		EffectRow effDef = null;
		// Fixed effect rows 1 and 2 are always loaded as protected.
		effDef = DesignTableMgr.Instance.GetEffectData(1);
		AssignFxObj( effDef.filename, "fx", true );
		
		effDef = DesignTableMgr.Instance.GetEffectData(2);
		AssignFxObj( effDef.filename, "fx", true );
	}
	
	/// <summary>
	/// Protected names are added to ProtectedList before any loading. Loading is skipped only when
	/// the object is both already pooled and downloading.
	/// </summary>
	private void AssignFxObj(string objName, string path, bool beProtected )
	{
		string strPath = string.Empty;

		if( beProtected )
			ProtectedList.Add( objName );

		if( !IsExist( objName ) || !IsDownloading(objName) )
		{
			string strDownPath = GetDownloadFxPath( objName, path );
			int i_UseAB = AbVersionHolder.Instance.GetAbVersion(strDownPath);
			// When the version is -1, there is no bundle and the prefab is found locally and
			// pooled inactive instead.
			if( i_UseAB != -1 )
			{
				strPath = strDownPath;
				AddPathToDownloadList(strPath);
			}
			else
			{
				GameObject go = EldaTor.WndBase.FindObjectDynamic(objName, path);
				if (go != null)
				{
					go.SetActive(false);

					if( !IsExist( objName ) )
						AddObjectToPool( objName, go );
				}
				else if (go == null) 
				{
					DLog.Warn("SetSkillObj() fail! objName= " + objName);
				}
			}

		}
	}

	/// <summary>
	/// For example, path "fx" and objName "boom" give PatchHost + DefaultNguiPath +
	/// "/gui_prefabs/fx/boom".
	/// </summary>
	public static string GetDownloadFxPath(string objName, string path)
	{
		string url = string.Empty;
		url = string.Format("{0}/gui_prefabs/{1}/{2}", AssetbundlePath.PatchHost + UjApplicationSetting.DefaultNguiPath, path, objName);
		return url;
	}

	/// <summary>
	/// Card IDs of the last owner team seen by SetTeamData. They are used to tell whether a later
	/// call belongs to the same battle.
	/// </summary>
	private List<uint> _TeamCard_Challenger;
}
