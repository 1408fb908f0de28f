using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EldaTor
{
	/// <summary>
	/// Switches between procs: the current one slides out, the next one is made (once), gets its params and slides in.
	/// </summary>
	public class ProcMgr
	{
		/// <summary>
		/// The class of each screen that has one; any other id gets a plain ProcBase.
		/// </summary>
		public static Dictionary<eProcID, System.Type> procTypes = new Dictionary<eProcID, System.Type>
		{
			{ eProcID.BackGround, typeof(ProcBackGround) },
			{ eProcID.Backpack, typeof(ProcBackpack) },
			{ eProcID.CardInfo, typeof(ProcCardInfo) },
			{ eProcID.CardList_ViewCardInfo, typeof(ProcCardInfo) },
		};

		const string WaitWndKey = "ProcMgr/WaitWnd";

		Dictionary<eProcID, ProcBase> _procList = new Dictionary<eProcID, ProcBase>();
		Stack<eProcID> _procStack = new Stack<eProcID>();
		HashSet<string> _lockKeys = new HashSet<string>();
		eProcID _nextProcID;
		ArrayList _nextParList;
		ProcMessageBox _sysProc;
		ProcBase _destroyProc;

		public ProcBase curProc = null;
		public eProcID curProcID = eProcID.None;

		public eProcID getCurProcID()
		{
			return curProcID;
		}

		ProcMessageBox sysProc
		{
			get
			{
				if (_sysProc == null)
				{
					_sysProc = new ProcMessageBox();
					_sysProc.Create();
				}
				return _sysProc;
			}
		}

		public WndMessageBox msgBoxWnd { get { return sysProc.msgBoxWnd; } }

		public WndMainTitle mainWnd { get { return sysProc.mainWnd; } }

		ProcBase GetProc(eProcID id)
		{
			if (!_procList.ContainsKey(id))
			{
				ProcBase proc = procTypes.ContainsKey(id) ? (ProcBase)System.Activator.CreateInstance(procTypes[id]) : new ProcBase();
				proc.procID = id;
				proc.Create();
				_procList[id] = proc;
			}
			return _procList[id];
		}

		public void switchToProc(eProcID id)
		{
			switchToProc(id, null);
		}

		public void switchToProc(eProcID id, ArrayList tmpParList)
		{
			_nextProcID = id;
			_nextParList = tmpParList;
			if (curProc != null)
				curProc.TransformSceneOut();
			else
				finishTransformSceneOut();
		}

		public void pushAndSwitchToProc(eProcID id, ArrayList tmpParList)
		{
			_procStack.Push(curProcID);
			switchToProc(id, tmpParList);
		}

		/// <summary>
		/// Goes back to the proc that the last push left; bDestroyCur also destroys the proc being left.
		/// </summary>
		public void popAndSwitchToProc(ArrayList tmpParList, bool bDestroyCur)
		{
			_destroyProc = bDestroyCur ? curProc : null;
			switchToProc(_procStack.Pop(), tmpParList);
		}

		/// <summary>
		/// Hides the proc that slid out, and destroys it when the pop asked so; the next one starts once its windows have loaded.
		/// </summary>
		public void finishTransformSceneOut()
		{
			if (curProc != null)
				curProc.Hide();
			if (_destroyProc != null)
			{
				_destroyProc.Destroy();
				_procList.Remove(_destroyProc.procID);
				_destroyProc = null;
			}
			curProc = GetProc(_nextProcID);
			curProcID = _nextProcID;
			if (curProc.IsWndLoading())
				Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData(WaitWndKey, 0.01f, IK_WaitWndLoaded));
			else
				StartCurProc();
		}

		void IK_WaitWndLoaded(object args)
		{
			if (curProc.IsWndLoading())
				return;
			Main.Instance.IkUnRegInvoke(WaitWndKey);
			StartCurProc();
		}

		void StartCurProc()
		{
			if (_nextParList != null)
				curProc.ReadParamater(_nextParList);
			curProc.InitSetting();
			curProc.Show();
			curProc.TransformSceneIn();
		}

		public void finishTransformSceneIn()
		{
		}

		public void ShowMsgBox(string title, string text, string[] btnTexts, ProcMessageBox.CB_messageBoxBtn cb, object extraData = null, int extraType = 0)
		{
			msgBoxWnd.ShowMsgBox(title, text, btnTexts, cb);
		}

		/// <summary>
		/// The equipment's name, level and rarity in the message box, with the given buttons.
		/// </summary>
		public void ShowEquipmentInfo(Equipment equipment, string[] btnTexts, ProcMessageBox.CB_messageBoxBtn cb)
		{
			EquipmentRow row = DesignTableMgr.Instance.GetEquipmentData(equipment.equipmentID);
			msgBoxWnd.ShowMsgBox(row.name, "Lv" + equipment.level + " ★" + equipment.rarity, btnTexts, cb);
		}

		/// <summary>
		/// Tells of the achievements just completed, when there are any.
		/// </summary>
		public void ShowAchievementComplete(ArrayList achievements)
		{
			if (achievements != null && achievements.Count > 0)
				ShowMsgBox(null, string.Join("\n", achievements.ToArray()), new string[] { DefConst.DefString.Confirm }, null);
		}

		public void ShowLoadingCircle(string text, bool lockInput)
		{
			sysProc.loadingWnd.ShowText(text);
			if (lockInput)
				LockInput(ProcMessageBox.LoadingKey);
		}

		public void HideLoadingCircle(bool unlockInput)
		{
			sysProc.loadingWnd.Hide();
			if (unlockInput)
				UnLockInput(ProcMessageBox.LoadingKey);
		}

		public void ShowMainTitleBarByType(string title, DefConst.TitleBtnType leftType, DefConst.TitleBtnType rightType, WndMainTitle.CB_titleBtn onLeft, WndMainTitle.CB_titleBtn onRight)
		{
			mainWnd.ShowTitle(title, leftType, rightType, onLeft, onRight);
		}

		/// <summary>
		/// After the login's card info: the tutorial when it has steps left, else the main page.
		/// </summary>
		public void OnLoginReplyComplete(string msg)
		{
			Debug.Log(msg);
			EducationManager educationMgr = PlayerData.instance.educationMgr;
			educationMgr.initEducation();
			if (educationMgr.NowHasEducation)
				educationMgr.CheckNeedEducation();
			else
				switchToProc(eProcID.MainPage);
		}

		public void RefreshUserInfo()
		{
			mainWnd.RefreshUserInfo();
		}

		public void CreateDialog()
		{
			sysProc.dialogWnd.Hide();
		}

		public void ShowDialog(int id, EducationManager.FuncPtr cb)
		{
			sysProc.dialogWnd.ShowDialog(id, cb);
		}

		public void SetDialogWaitTime(float seconds)
		{
			sysProc.dialogWnd.SetWaitTime(seconds);
		}

		public void HideFullScreenReceiver()
		{
			sysProc.dialogWnd.HideFullScreenReceiver();
		}

		public void ShowBtnFunc(GameObject button, float aspect)
		{
			sysProc.eduBtnWnd.ShowOn(button, aspect);
		}

		public void DestroyBtn()
		{
			sysProc.eduBtnWnd.Hide();
		}

		public void LockInput(string key)
		{
			_lockKeys.Add(key);
			if (curProc != null)
				curProc.LockInput();
		}

		/// <summary>
		/// A null key drops every lock.
		/// </summary>
		public void UnLockInput(string key = null)
		{
			if (key == null)
				_lockKeys.Clear();
			else
				_lockKeys.Remove(key);
			if (_lockKeys.Count == 0 && curProc != null)
				curProc.UnlockInput();
		}

		public bool IsLockInput()
		{
			return _lockKeys.Count > 0;
		}
	}
}
