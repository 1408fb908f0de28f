/*
 * Applies a server push that changes one player stat. The reply carries a kind code under key "0"
 * and the new value under key "1", and OnNetReply looks the kind up in a table the constructor
 * fills. Kinds 1 to 5 map to setters for gold, ep, ep last-update, level and exp. Each setter
 * writes its field on the shared PlayerData instance, then sends VIEW_UPDATE_NEW_STATUS with a
 * full status snapshot so views can redraw from one list. A kind with no entry is ignored.
 */
using System;
using LitJson;
using EldaTor;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpdateDataReply : NetReplyBase
{
	public UpdateDataReply()
	{
        if( _updateDataDict == null ) {
            _updateDataDict = new Dictionary<int, Delegate> {
                { 1, new ParseDelegate<int>(updateDataMoney) },
                { 2, new ParseDelegate<int>(updateDataEp) },
                { 3, new ParseDelegate<int>(updateDataEpLastUpdate) },
                { 4, new ParseDelegate<int>(updateDataLv) },
                { 5, new ParseDelegate<int>(updateDataExp) }
            };
        }
	}
	
	public override void OnNetReply(JsonData obj)
	{

        // The keys are the strings "0" and "1", not array indices, and both values are read as
        // ints.
        int kind = (int)obj["0"];
        int param = (int)obj["1"];

        // A kind outside the table, such as 6, falls through with no state change and no
        // notification.
        if( _updateDataDict.ContainsKey(kind) ) {
            var oneAction = _updateDataDict[kind];
            // The cast holds because every entry added in the constructor is a ParseDelegate<int>.
            // An entry of any other delegate type would throw InvalidCastException here.
            ParseDelegate<int> oAction = (ParseDelegate<int>) oneAction;
            oAction(param);
        }
	}
    

    private delegate void ParseDelegate<T>(T param);
    /// <summary>
    /// Maps kind code to its setter. It is stored as Delegate, so the dispatch must cast back
    /// before invoking.
    /// </summary>
    private Dictionary<int, Delegate> _updateDataDict;

    /// <summary>
    /// Each setter writes first and reads back after, so the snapshot carries the new value. For
    /// example, kind 1 with param 500 sets gold to 500, and 500 becomes the fifth list element.
    /// </summary>
    private void updateDataMoney( int param ) {
        PlayerData.instance.gold = param;
        int level = PlayerData.instance.level;
        int exp = PlayerData.instance.exp;
        int ep = PlayerData.instance.ep;
        int epLastUpdate = PlayerData.instance.epLastUpdate;
        int gold = PlayerData.instance.gold;
        int bean = PlayerData.instance.bean;
        // Listeners get the values in the order level, exp, ep, epLastUpdate, gold, bean. All five
        // setters send this same order, so a new kind must keep it.
        SubjectNotify(eSubjectKind.VIEW_UPDATE_NEW_STATUS, new ArrayList { level, exp, ep, epLastUpdate, gold, bean} );
    
    }

    private void updateDataEp( int param ) {
        PlayerData.instance.ep = param;
        int level = PlayerData.instance.level;
        int exp = PlayerData.instance.exp;
        int ep = PlayerData.instance.ep;
        int epLastUpdate = PlayerData.instance.epLastUpdate;
        int gold = PlayerData.instance.gold;
        int bean = PlayerData.instance.bean;
        SubjectNotify(eSubjectKind.VIEW_UPDATE_NEW_STATUS, new ArrayList { level, exp, ep, epLastUpdate, gold, bean});
    
    }

    private void updateDataEpLastUpdate( int param) {
        PlayerData.instance.epLastUpdate = param;
        int level = PlayerData.instance.level;
        int exp = PlayerData.instance.exp;
        int ep = PlayerData.instance.ep;
        int epLastUpdate = PlayerData.instance.epLastUpdate;
        int gold = PlayerData.instance.gold;
        int bean = PlayerData.instance.bean;
        SubjectNotify(eSubjectKind.VIEW_UPDATE_NEW_STATUS, new ArrayList { level, exp, ep, epLastUpdate, gold, bean });
    }

    private void updateDataLv(int param) {
        PlayerData.instance.level = param;
        int level = PlayerData.instance.level;
        int exp = PlayerData.instance.exp;
        int ep = PlayerData.instance.ep;
        int epLastUpdate = PlayerData.instance.epLastUpdate;
        int gold = PlayerData.instance.gold;
        int bean = PlayerData.instance.bean;
        SubjectNotify(eSubjectKind.VIEW_UPDATE_NEW_STATUS, new ArrayList { level, exp, ep, epLastUpdate, gold, bean});
    }

    private void updateDataExp(int param) {
        PlayerData.instance.exp = param;
        int level = PlayerData.instance.level;
        int exp = PlayerData.instance.exp;
        int ep = PlayerData.instance.ep;
        int epLastUpdate = PlayerData.instance.epLastUpdate;
        int gold = PlayerData.instance.gold;
        int bean = PlayerData.instance.bean;
        SubjectNotify(eSubjectKind.VIEW_UPDATE_NEW_STATUS, new ArrayList { level, exp, ep, epLastUpdate, gold, bean});
    }
}
