/*
 * Runs a nine-stage beginner tutorial as a two-level state machine, where nowMainStep picks the
 * stage and nowSubStep the step within it. initEducation resumes from the saved guide status,
 * builds the starter team for the chosen character and creates the dialog. After that, each
 * CheckNeedEducation call locks input briefly, advances nowSubStep by one and runs the matching
 * case of that stage's method, which switches screens, shows dialogs, marks buttons or starts
 * tutorial battles. A stage ends by calling SetNowEducation, which moves to the next main step,
 * resets the sub step and sends the progress through NetRequest. Dialog, story and battle ids are
 * offset by characterIndex, so each of the three character choices gets its own script.
 */
using UnityEngine;
using EldaTor;
using System.Collections;
using System.Collections.Generic;

public class EducationManager {

    public delegate void FuncPtr();
    /// <summary>
    /// Callback stored by NeedToTouch and run by OnClickTheBtn. It is not cleared after it runs, so
    /// every later click repeats it until NeedToTouch replaces it.
    /// </summary>
    private FuncPtr _callBackFunc;

    /// <summary>
    /// Highest main step that has a stage, matching the last stage case in CheckNeedEducation.
    /// initEducation treats any larger resume value as a finished tutorial.
    /// </summary>
    private const int EDUCATION_FINAL_STEP = 9;
    /// <summary>
    /// Id block size per character: dialog ids add characterIndex times this, so with index 1,
    /// dialog 23 becomes 1023.
    /// </summary>
    private const int DIALOG_START_COUNT = 1000;
    /// <summary>
    /// Battles per character: InitFightEducation gets n + characterIndex * 3. The three battles of
    /// index 0, 1 and 2 therefore occupy 1–3, 4–6 and 7–9 without overlap.
    /// </summary>
    private const int BATTLE_START_COUNT = 3;

    ProcBase curProc;
    GameObject btnTarget;

    /// <summary>
    /// Current stage, 1 to 9 while the tutorial runs. Edu_LegendStart sets it to 10, which the
    /// default case of CheckNeedEducation turns into the end of the tutorial.
    /// </summary>
    private int nowMainStep = 0;
    /// <summary>
    /// Last sub step run within the stage. CheckNeedEducation increments it before dispatching, so
    /// 0 means the next call runs case 1.
    /// </summary>
    private int nowSubStep = 0;

    /// <summary>
    /// Extra data from the latest NeedToTouch call that supplied a list. A call with null leaves
    /// the old list in place.
    /// </summary>
    public ArrayList CB_param;
    /// <summary>
    /// Zero-based character choice taken from characterOption - 1. It selects the starter cards,
    /// the icon and the id offsets, and -1 makes CreatNowTeam build nothing.
    /// </summary>
    public int characterIndex = 0;
    /// <summary>
    /// Sent with guide status 9 and copied into nickName in the final stage. This class only reads
    /// it, so unless it is assigned before those steps run, null is sent and stored.
    /// </summary>
    public string TeamName;

    private bool isNew = false;
    private bool nowHasEducation = false;

    #region public void，對外接口
    public int NowMainStep
    {
        get { return nowMainStep; }
        set { nowMainStep = value; }
    }

    /// <summary>
    /// Exposes nowSubStep without checks. Assigning n makes the next CheckNeedEducation run sub
    /// step n + 1 of the current stage.
    /// </summary>
    public int OrderStep
    {
        get { return nowSubStep; }
        set { nowSubStep = value; }
    }

    public bool NowHasEducation
    {
        get { return nowHasEducation; }
        set { nowHasEducation = value; }
    }

    /// <summary>
    /// Resumes the tutorial but does not run a sub step itself; the following CheckNeedEducation
    /// call starts case 1 of the resumed stage.
    /// </summary>
    public void initEducation()
    {
        // SetNowEducation(m) reports m - 1, so adding 1 here restores that stage. Status 3 resumes
        // at stage 4, and status 9 gives 10, which exceeds the final step and switches the
        // tutorial off.
        nowMainStep = PlayerData.instance.beginnerGuideStatus + 1;
        if (nowMainStep > EDUCATION_FINAL_STEP)
        {
            nowHasEducation = false;
            return;
        }
        nowHasEducation = true;
        nowSubStep = 0;
        //新手指引先將領獎匡鎖起來
        PlayerPrefsManager.SetPlayerPrefsData("0", "_sort/checklist");
        // characterOption 1, 2 or 3 maps to index 0, 1 or 2. Option 0 gives -1, and the current
        // PCs are left untouched.
        characterIndex = PlayerData.instance.characterOption-1;
        CreatNowTeam();
        PlayerData.instance.SetFackInfo(0, 0, 110, 110, 1, 0);
        MainBaseBehaviour.procMgr.CreateDialog();
        AudioMgr.Instance.PlayMusic("a2d_ms0002", true);
        // Tutorial fights run at speed 2; the final stage sets this back to 1.
        Main.Instance.fightMgr.fightSpeed = 2;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Fills the given PC in place from the card table row. It sets rarity 1 and level 1, takes exp
    /// from baseExp, copies hp, attack and the second skill from the row, and zeroes the extra hp,
    /// extra attack, weapon, armor and accessory. The caller chooses the UID, and every caller here
    /// passes a fresh PC before adding it to pcMgr.
    /// </summary>
    public void CreatNewCard(uint uid,uint cardID, ref PC newPC)
    {
        CardRow cardRow = DesignTableMgr.Instance.GetCardData(cardID);

        newPC.UID               = uid;
        //從編號轉成CardTableID，取得卡片資訊        
        newPC.CardID            = (uint)cardRow.id;
        newPC.originalRare      = 1;
        newPC.nowRare           = 1;
        newPC.level             = 1;
        newPC.exp               = cardRow.baseExp;
        newPC.hp                = cardRow.hp;
        newPC.attack            = cardRow.attack;
        newPC.isLock            = false;
        newPC.isInUse           = false;
        newPC.extraHp           = 0;
        newPC.extraAttack       = 0;
        newPC.skill02           = cardRow.skill2;
        newPC.skillLevel02      = 1;
        newPC.weapon            = 0;
        newPC.armor             = 0;
        newPC.accessory         = 0;
    }

    //新增功能
    public void CreatNowTeam()
    {
        // A negative index comes from characterOption 0. Returning before ClearAllPC keeps the
        // player's existing cards.
        if (characterIndex < 0)
        {
            //新手指引已經結束，用普通狀態的內容，自由創建隊伍
            return;
        }
        // Clearing first means repeated calls, such as the second one in Edu_Start, rebuild the
        // same team instead of adding to it, reusing UIDs 1 to 3.
        PlayerData.instance.pcMgr.ClearAllPC();
        switch (characterIndex)
        {
            // Each choice gets three cards with UIDs 1, 2 and 3. The third card ID per choice is
            // the same one Edu_Team re-creates when the team is short.
            case 0:
                PC pc = new PC();
                CreatNewCard(1, 1, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);

                pc = new PC();
                CreatNewCard(2, 8, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);

                pc = new PC();
                CreatNewCard(3, 26, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);
                break;
            case 1:
                pc = new PC();
                CreatNewCard(1, 29, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);

                pc = new PC();
                CreatNewCard(2, 40, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);

                pc = new PC();
                CreatNewCard(3, 112, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);
                break;
            case 2:
                pc = new PC();
                CreatNewCard(1, 50, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);

                pc = new PC();
                CreatNewCard(2, 73, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);

                pc = new PC();
                CreatNewCard(3, 69, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);
                break;
            // An unknown option resets characterIndex to 0 without creating cards, so the team stays
            // empty until the next call.
            default:
                characterIndex = 0;
                break;
        }
    }
    #endregion

    #region protected，供這個類別使用的方法
    /// <summary>
    /// 這是新手教學的方法，主要是切換Main step跟Sub step來達到新手教學的功能
    /// </summary>
    /// 
    /// <remarks>
    /// 根據 Step 的設計，會在某個特定流程做事，分為 9 大流程
    ///     Sub flow 會從 1 開始執行
    /// </remarks>
    public void CheckNeedEducation()
    {
        // Returns at once while the tutorial is off, including after the final stage or when
        // initEducation found no stage left.
        if (nowHasEducation == false)
        {
            return;
        }

        // Each call starts its own LockProcess coroutine, so every step locks input for about two
        // seconds.
        Main.Instance.StartCoroutine(LockProcess());
        // Incrementing before the switch means a sub step freshly reset to 0 dispatches case 1.
        // For example, after SetNowEducation(3) the next call runs Edu_Team case 1.
        nowSubStep++;

        switch (nowMainStep)
        {

            case 1:
                Edu_Start();
                break;
            case 2:
                Edu_Fight();
                break;
            case 3:
                Edu_Team();
                break;
            case 4:
                Edu_TeamBattle();
                break;
            case 5:
                Edu_CardLevelUp();
                break;
            case 6:
                Edu_Shop();
                break;
            case 7:
                Edu_CardEvolve();
                break;
            case 8:
                Edu_FightFinish();
                break;
            case 9:
                Edu_LegendStart();
                break;
            // Reached with main step 10, set by Edu_LegendStart, or any other value written
            // through NowMainStep; the tutorial ends here.
            default:
                nowHasEducation = false;
                break;
        }
    }

    /// <summary>
    /// 第1步步驟，開始的主流程
    /// </summary>
    public void Edu_Start()
    {
        switch (nowSubStep)
        {
            case 1:
                AudioMgr.Instance.PlayMusic("a2d_ms0002", true);
                MainBaseBehaviour.procMgr.switchToProc(eProcID.GachaPage, new ArrayList() { 1 });
                break;
            case 2:
                // Story id uses (characterIndex + 1) * 1000, unlike ShowDialog ids which use characterIndex
                // * 1000; choice 0 plays story 1001.
                MainBaseBehaviour.procMgr.switchToProc(eProcID.BackGround, new ArrayList() { eProcID.OpeningStory, 1 + ((characterIndex + 1) * DIALOG_START_COUNT) });
                break;
            case 3:
                // Example: index 0 sends status "1", which is stage 2 minus 1, with data "1", the
                // choice numbered from 1.
                SetNowEducation(2, (characterIndex + 1).ToString());
                // Called again after the choice is sent so the team matches the final characterIndex.
                CreatNowTeam();
                break;
            // A sub step beyond the last case resets to 0, so the next call starts this stage over
            // at case 1. Most stage methods end the same way.
            default:
                nowSubStep = 0;
                break;
        }
    }

    /// <summary>
    /// 第2步步驟，第一次戰鬥的主流程
    /// </summary>
    public void Edu_Fight()
    {
        switch (nowSubStep)
        {
            case 1:
                AudioMgr.Instance.PlayMusic("a2d_ms0002", true);
                MainBaseBehaviour.procMgr.switchToProc(eProcID.None);
                // Index 0 shows dialog 1 and index 2 shows 2001. CheckNeedEducation is handed over
                // as the dialog's callback.
                MainBaseBehaviour.procMgr.ShowDialog(1 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 2:
                AudioMgr.Instance.StopMusic();
                // The black mask is turned off for the battle; later stages turn it on again
                // before marking buttons.
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(false);
                // First tutorial battle: index 1 gives 1 + 3 = 4.
                Main.Instance.fightMgr.InitFightEducation(1 + characterIndex * BATTLE_START_COUNT);
                Main.Instance.fightMgr.StartEducationFight(); 
                break;
            case 3:
                // Unlocks input explicitly before switching to the story, instead of waiting for
                // the LockProcess timer.
                MainBaseBehaviour.procMgr.UnLockInput();
                MainBaseBehaviour.procMgr.switchToProc(eProcID.BackGround, new ArrayList() { eProcID.OpeningStory, 5004 });
                break;
            case 4:
                SetNowEducation(3);
                break;
            default:
                nowSubStep = 0;
                break;
        }
    }

    /// <summary>
    /// 第3步步驟，編隊的主流程
    /// </summary>
    public void Edu_Team()
    {
        int[,] decks;
        switch (nowSubStep)
        {
            case 1:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                // All four deck rows get the same six values, replacing whatever decks were set
                // before this stage.
                decks = new int[4, 6] {
                    { 1, 0, 2, 0, 0, -1 },
                    { 1, 0, 2, 0, 0, -1 },
                    { 1, 0, 2, 0, 0, -1 },
                    { 1, 0, 2, 0, 0, -1 }
                };
                PlayerData.instance.deckMgr.SetDecks(decks);
                // With fewer than three cards, UID 3 is re-created with the card ID that
                // CreatNowTeam gives as the third card for that choice. Any index other than 0 or
                // 1 takes 69.
                if (PlayerData.instance.pcMgr.GetPCCount() < 3)
                {
                    uint cardid;
                    if (characterIndex == 0)
                    {
                        cardid = 26;
                    }
                    else if (characterIndex == 1)
                    {
                        cardid = 112;
                    }
                    else
                    {
                        cardid = 69;
                    }
                    PC pc = new PC();
                    CreatNewCard(3, cardid, ref pc);
                    PlayerData.instance.pcMgr.AddPC(pc);
                }
                // Switches only when another proc is current; mainWnd is shown either way.
                if (MainBaseBehaviour.procMgr.curProcID != eProcID.MainPage)
                {
                    MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage);
                }
                MainBaseBehaviour.procMgr.mainWnd.Show();
                break;
            case 2:
                MainBaseBehaviour.procMgr.mainWnd.Show();
                MainBaseBehaviour.procMgr.ShowDialog(23 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 3:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                // Steps 3 to 7 each pass one button name to SetEducationButton on whichever proc
                // is current at that step.
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("Btn_Card");
                break;
            case 4:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("Btn_Team");
                break;
            case 5:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("selectTeamMember");    //這邊指到selectMember
                break;
            case 6:
                
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("SelectMember");
                break;
            case 7:

                MainBaseBehaviour.procMgr.curProc.SetEducationButton("btnOK");
                break;
            case 8:
                MainBaseBehaviour.procMgr.ShowDialog(24 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 9:
                MainBaseBehaviour.procMgr.switchToProc(eProcID.BackGround, new ArrayList() { eProcID.OpeningStory, 5005 });
                break;
            case 10:
                // After ten sub steps the stage reports status 3 and moves to stage 4.
                SetNowEducation(4);
                break;
            default:
                nowSubStep = 0;
                break;
        }
    }

    /// <summary>
    /// 第4步步驟，第二次戰鬥的主流程
    /// </summary>
    public void Edu_TeamBattle()
    {
        switch (nowSubStep)
        {
            case 1:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                ArrayList param = new ArrayList();
                param.Add(DefConst.ZoneOpenType.ZONE_OPEN_TYPE_SUBZONE_LIST);
                MainBaseBehaviour.procMgr.switchToProc(eProcID.Map, param);
                MainBaseBehaviour.procMgr.mainWnd.Show();
                break;
            case 2:
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("90002");
                break;
            case 3:
                MainBaseBehaviour.procMgr.switchToProc(eProcID.None);
                // Second battle: index 0 gives 2, and index 2 gives 2 + 6 = 8.
                Main.Instance.fightMgr.InitFightEducation(2 + characterIndex * BATTLE_START_COUNT);
                Main.Instance.fightMgr.StartEducationFight();
                break;
            case 4:
                MainBaseBehaviour.procMgr.UnLockInput();
                MainBaseBehaviour.procMgr.switchToProc(eProcID.BackGround, new ArrayList() { eProcID.OpeningStory, 5006 });
                break;
            case 5:
                SetNowEducation(5);
                break;
            // Leaves nowSubStep as it is; case 5 has already reset it through SetNowEducation.
            default:
                break;
        }
    }

    /// <summary>
    /// 第5步步驟，練等卡片主要流程
    /// </summary>
    /// 
    /// <remarks>
    /// 由於目前對話是採用暫停流程，因此每段對話都由這個類別來續接、反覆觸發
    /// </remarks>
    public void Edu_CardLevelUp()
    {
        switch (nowSubStep)
        {
            case 1:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage);
                // Removes entry 4 when more than three PCs exist, then creates UID 4 again, so
                // repeating this step does not add another fourth card. Edu_CardEvolve uses the
                // same guard.
                if (PlayerData.instance.pcMgr.GetPCCount() > 3) PlayerData.instance.pcMgr.RemovePC(4);
                PC pc = new PC();
                CreatNewCard(4, 3003, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);
                MainBaseBehaviour.procMgr.mainWnd.Show();
                break;
            case 2:
                MainBaseBehaviour.procMgr.mainWnd.Show();
                MainBaseBehaviour.procMgr.ShowDialog(43 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 3:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("Btn_Card");
                break;
            case 4:
                AudioMgr.Instance.PlayMusic("a2d_ms0002", true);
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("Btn_LVUP");
                break;
            case 5:
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("MainCardLV");
                break;
            case 6:
                // A one-second dialog wait is set before this dialog; case 12 sets two seconds.
                MainBaseBehaviour.procMgr.SetDialogWaitTime(1.0f);
                MainBaseBehaviour.procMgr.ShowDialog(44 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 7:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("offering");
                break;
            case 8:
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("AddExp");
                break;
            case 9:
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("ok_Upgrade");
                break;
            case 10:
                MainBaseBehaviour.procMgr.ShowDialog(45 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 11:
                // The upgrade confirmation is marked a second time, after dialog 45 plus the
                // offset.
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("ok_Upgrade");
                break;
            case 12:
                MainBaseBehaviour.procMgr.DestroyBtn();
                MainBaseBehaviour.procMgr.SetDialogWaitTime(2.0f);
                // This dialog gets a null callback, unlike the others, so it cannot call
                // CheckNeedEducation itself. Case 13 needs another CheckNeedEducation call.
                MainBaseBehaviour.procMgr.ShowDialog(50 + characterIndex * DIALOG_START_COUNT, null);
                MainBaseBehaviour.procMgr.HideFullScreenReceiver();
                break;
            case 13:
                MainBaseBehaviour.procMgr.UnLockInput();
                // Second opening story for the character, for example 2 + 2 * 1000 = 2002 for
                // index 1.
                MainBaseBehaviour.procMgr.switchToProc(eProcID.BackGround, new ArrayList() { eProcID.OpeningStory, 2 + ((characterIndex + 1) * DIALOG_START_COUNT) });
                break;
            case 14:
                SetNowEducation(6);
                break;
            default:
                nowSubStep = 0;
                break;
        }
    }

    /// <summary>
    /// 第6步步驟，抽卡主要流程
    /// </summary>
    public void Edu_Shop()
    {
        switch (nowSubStep)
        {
            case 1:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage);
                MainBaseBehaviour.procMgr.mainWnd.Show();
                break;
            case 2:
                MainBaseBehaviour.procMgr.ShowDialog(51 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 3:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.mainWnd.SetEducationButton("_btn_14Main_Shop_Item");
                break;
            case 4:
                PlayerData.instance.storeDataManager.ClearAllStoreData();//清除demo寶物上架
                // Replaces the store contents with StoreData 1 through 7, seven entries, before
                // the shop opens.
                for (int i = 1; i < 8; i++)
                {
                    PlayerData.instance.storeDataManager.AddStoreData(new StoreData(i));
                }
                ArrayList param = new ArrayList();
                MainBaseBehaviour.procMgr.switchToProc(eProcID.Shop, param);
                break;
            case 5:
                MainBaseBehaviour.procMgr.ShowDialog(52 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 6:
                MainBaseBehaviour.procMgr.UnLockInput();
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("btnCaChya");
                break;
            case 7: 
                MainBaseBehaviour.procMgr.UnLockInput();
                MainBaseBehaviour.procMgr.HideFullScreenReceiver();
                MainBaseBehaviour.procMgr.switchToProc(eProcID.BackGround, new ArrayList() { eProcID.OpeningStory, 3 + ((characterIndex + 1) * DIALOG_START_COUNT) });
                break;
            case 8:
                SetNowEducation(7);
                break;
            default:
                nowSubStep = 0;
                break;
        }
    }

    /// <summary>
    /// 第7步步驟，卡片進化主流程
    /// </summary>
    public void Edu_CardEvolve()
    {
        switch (nowSubStep)
        {
            case 1:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage);
                if (PlayerData.instance.pcMgr.GetPCCount() > 3) PlayerData.instance.pcMgr.RemovePC(4);
                PC pc = new PC();
                // The new UID 4 copies PC 1's card ID, giving a second copy of that card. PC 1's
                // attributes are then recomputed with 20 and 1.
                CreatNewCard(4, PlayerData.instance.pcMgr.GetPC(1).CardID, ref pc);
                PlayerData.instance.pcMgr.AddPC(pc);
                PlayerData.instance.pcMgr.GetPC(1).UpdateAttrbuiteByLevelAndRare(20, 1);
                MainBaseBehaviour.procMgr.mainWnd.Show();
                break;
            case 2:
                MainBaseBehaviour.procMgr.ShowDialog(58 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 3:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("Btn_Card");
                break;
            case 4:
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("Btn_Evolve");
                break;
            case 5:
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("MainCardEV");
                break;
            case 6:
                MainBaseBehaviour.procMgr.ShowDialog(59 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 7:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("offering");
                break;
            case 8:
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("Evolve");
                break;
            case 9:
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("ok_Evolve");
                break;
            case 10:
                MainBaseBehaviour.procMgr.ShowDialog(60 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 11:
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("ok_Evolve");
                break;
            case 12:
                MainBaseBehaviour.procMgr.DestroyBtn();
                MainBaseBehaviour.procMgr.ShowDialog(83 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
                break;
            case 13:
                // Here the story switch comes before the unlock, the reverse of the order in the
                // other stages.
                MainBaseBehaviour.procMgr.switchToProc(eProcID.BackGround, new ArrayList() { eProcID.OpeningStory, 4 + ((characterIndex + 1) * DIALOG_START_COUNT) });
                MainBaseBehaviour.procMgr.UnLockInput();
                break;
            case 14:
                SetNowEducation(8);
                break;
            default:
                nowSubStep = 0;
                break;
        }
    }

    /// <summary>
    /// 第8步步驟，第三次戰鬥的主流程
    /// </summary>
    public void Edu_FightFinish()
    {
        switch (nowSubStep)
        {
            case 1:
                MainBaseBehaviour.procMgr.mainWnd.Show();
                MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true);
                ArrayList param = new ArrayList();
                param.Add(DefConst.ZoneOpenType.ZONE_OPEN_TYPE_SUBZONE_LIST);
                MainBaseBehaviour.procMgr.switchToProc(eProcID.Map, param);
                break;
            case 2:
                MainBaseBehaviour.procMgr.curProc.SetEducationButton("90003");
                break;
            case 3:
                MainBaseBehaviour.procMgr.switchToProc(eProcID.None);
                // Third battle: index 1 gives 3 + 3 = 6.
                Main.Instance.fightMgr.InitFightEducation(3 + characterIndex * BATTLE_START_COUNT);
                Main.Instance.fightMgr.StartEducationFight();
                break;
            case 4:
                MainBaseBehaviour.procMgr.UnLockInput();
                MainBaseBehaviour.procMgr.switchToProc(eProcID.BackGround, new ArrayList() { eProcID.OpeningStory, 5007 });
                break;
            case 5:
                SetNowEducation(9);
                break;
            default:
                nowSubStep = 0;
                break;
        }
    }

    /// <summary>
    /// 第9步步驟，抽卡與命名的流程
    /// </summary>
    /// 
    /// <remarks>
    /// 結束了前 8 個步驟後，會進到這個教學。
    /// 會透過 GachaProc 切換流程。
    /// </remarks>
    public void Edu_LegendStart()
    {
        // Uses an if/else chain instead of a switch. Sub steps above 7 fall into the empty else,
        // so nothing resets them here.
        if (nowSubStep == 1)
        {
           // Leaves the title page only when it is current. All PCs are then cleared before the
           // gacha opens in step 2.
           if (MainBaseBehaviour.procMgr.curProcID == eProcID.TitlePage)  MainBaseBehaviour.procMgr.switchToProc(eProcID.None);
            AudioMgr.Instance.PlayMusic("a2d_ms0002", true);
            PlayerData.instance.pcMgr.ClearAllPC();
            MainBaseBehaviour.procMgr.ShowDialog(101 + characterIndex * DIALOG_START_COUNT, CheckNeedEducation);
        }
        else if (nowSubStep == 2)
        {
            MainBaseBehaviour.procMgr.switchToProc(eProcID.GachaPage, new ArrayList() { 3 });
            // Jumping to 99 makes the next increment 100, which matches no branch. Reaching step 3
            // requires nowSubStep to be brought back to 2, for example through OrderStep.
            nowSubStep = 99;
        }
        else if (nowSubStep == 3)
        {
            // Sends status 9 directly with TeamName instead of using SetNowEducation, so the main
            // step stays 9 and the sub step keeps counting.
            NetRequest.instance.requestBeginnerGuildStatus("9", TeamName);
        }
        else if (nowSubStep == 4)
        {
            // Three identical deck rows, unlike the four set in Edu_Team, now with 3 in the second
            // column.
            int[,] decks = new int[3, 6] {
                { 1, 3, 2, 0, 0, -1 },
                { 1, 3, 2, 0, 0, -1 },
                { 1, 3, 2, 0, 0, -1 }
            };
            PlayerData.instance.deckMgr.SetDecks(decks);
            PlayerData.instance.nickName = TeamName;
            // Steps 4 and 5 push the story screens instead of switching to them.
            MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.BackGround, new ArrayList() { eProcID.OpeningStory, 5002 });
        }
        else if (nowSubStep == 5)
        {
            MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.BackGround, new ArrayList() { eProcID.OpeningStory, 5003 });
        }
        else if (nowSubStep == 6)
        {
            // Turns the tutorial off, so later CheckNeedEducation calls return at once. Step 7
            // runs only if NowHasEducation is set back to true.
            nowHasEducation = false;
            PlayerData.instance.firstGachaEducation = 1;
            if (MainBaseBehaviour.procMgr.curProcID != eProcID.MainPage) MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage);
            MainBaseBehaviour.procMgr.mainWnd.Show();
            // 以上是結束流程
            Main.Instance.fightMgr.fightSpeed = 1;
            Time.timeScale = 1f;
        }
        else if (nowSubStep == 7)
        {
            // Moves past the final stage; the next CheckNeedEducation hits the default case, which
            // turns the tutorial off.
            nowMainStep = 10;
            nowSubStep = 0;
        }
        else
        {
        }
    }
    #endregion

    #region private void，這個類別的功能方法
    /// <summary>
    /// Unknown characterIndex values fall back to the same icon as choice 0.
    /// </summary>
    public string GetNekoBigIcon()
    {
        switch (characterIndex)
        {
            case 0:
                return "c001a";
            case 1:
                return "c013a";
            case 2:
                return "c025a";
            default:
                return "c001a";
        }
    }
    #endregion

    #region IEnumerator

    /// <summary>
    /// Locks input under "defaultKey", waits two seconds, then unlocks if any lock is still active.
    /// WaitForSeconds counts scaled time, so a different Time.timeScale changes how long the lock
    /// lasts.
    /// </summary>
    public IEnumerator LockProcess()
    {
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        yield return new WaitForSeconds(2);
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            MainBaseBehaviour.procMgr.UnLockInput();
        }
    }
    #endregion

    public void OnClickTheBtn()
    {
        if (_callBackFunc != null)
        {
            _callBackFunc();
        }
    }

    /// <summary>
    /// Sends main - 1 as the guide status, so SetNowEducation(4) reports "3", matching the + 1 that
    /// initEducation applies on resume. The sub step is reset, so the next CheckNeedEducation runs
    /// case 1 of the new stage.
    /// </summary>
    public void SetNowEducation(int main, string data = "")
    {
        nowMainStep = main;
        nowSubStep = 0;
        NetRequest.instance.requestBeginnerGuildStatus((main-1).ToString(), data);
    }

    /// <summary>
    /// The shorter overloads pass a null callback and an aspect of 1.0, so calling them with a
    /// button clears any earlier callback.
    /// </summary>
    public void NeedToTouch(GameObject button)
    {
        NeedToTouch(button, null);
    }

    public void NeedToTouch(GameObject button, FuncPtr _func)
    {
        NeedToTouch(button, _func, null, 1.0f);
    }

    public void NeedToTouch(GameObject button, FuncPtr _func, ArrayList param, float aspect)
    {
        // A null button changes nothing: the previous callback and CB_param stay, and no button is
        // shown.
        if (button != null)
        {
            _callBackFunc = _func;
            if (param != null)
            {
                CB_param = param;
            }
            MainBaseBehaviour.procMgr.ShowBtnFunc(button, aspect);
        }
    }
}
