/*
 * Base of each screen. It owns its windows by name, forwards NGUI events and input locks to
 * overridable V_ hooks, and tracks the subjects it observes so Destroy can detach them. Windows
 * can be added only while bEnableAddWnd is set, which a subclass does around its adds in
 * V_Proc_Create. The default slide hooks report back to ProcMgr at once, so a proc without
 * animation switches in one step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EldaTor
{
	/// <summary>
	/// One screen. ProcMgr runs Create once, then ReadParamater -> InitSetting -> Show on every switch to it.
	/// </summary>
	public class ProcBase
	{
		public eProcID procID;
		protected ArrayList parList;
		protected bool bEnableAddWnd = false;
		protected Dictionary<string, WndBase> _wndList = new Dictionary<string, WndBase>();
		List<UjSubject> _observedList = new List<UjSubject>();

		public void Create()
		{
			V_Proc_Create();
			V_Create_End();
		}

		public void Destroy()
		{
			// Detaches first, so replies that arrive later no longer reach this proc's handler.
			ObserverLinker_Destroy();
			foreach (WndBase wnd in _wndList.Values)
				wnd.Destroy();
			_wndList.Clear();
			V_Proc_Destroy();
		}

		public bool IsWndLoading()
		{
			foreach (WndBase wnd in _wndList.Values)
			{
				// Returns true while any window's panel is still loading. ProcMgr waits for this
				// to turn false before starting the proc.
				if (wnd.createstate == (int)createstat.LOADING)
					return true;
			}
			return false;
		}

		protected void AddWnd(string name, WndBase wnd)
		{
			// A refused add only logs. The window is neither created nor stored.
			if (!bEnableAddWnd)
			{
				Debug.LogError(string.Format("ProcBase::AddWnd: {0} is added outside V_Proc_Create", name));
				return;
			}
			_wndList[name] = wnd;
			// The panel starts loading hidden, and IsWndLoading reports it until the load ends.
			wnd.Create(true);
		}

		public virtual void ReadParamater(ArrayList tmpParList)
		{
			// ProcMgr calls this only when params were given, so parList otherwise keeps the
			// values from an earlier switch.
			parList = tmpParList;
		}

		public virtual void InitSetting()
		{
		}

		public virtual void Show()
		{
		}

		public virtual void Hide()
		{
		}

		public void OnNguiEvent(aNguiEvent e)
		{
			V_OnNguiEvent(e);
		}

		public void LockInput()
		{
			V_LockInput();
		}

		public void UnlockInput()
		{
			V_UnlockInput();
		}

		public void TransformSceneOut()
		{
			V_TransformSceneOut();
		}

		public void TransformSceneIn()
		{
			V_TransformSceneIn();
		}

		/// <summary>
		/// Hands the tutorial the named object of this proc's windows to touch.
		/// </summary>
		public virtual void SetEducationButton(string name)
		{
			// Only the first window with an object of that name is used. If no window has one, the
			// tutorial is not told anything.
			foreach (WndBase wnd in _wndList.Values)
			{
				GameObject go = wnd.FindPanelObject(name);
				if (go != null)
				{
					PlayerData.instance.educationMgr.NeedToTouch(go);
					return;
				}
			}
		}

		protected void attachNetReplyObserver(UjSubject subject)
		{
			// Every subject gets the same callback, so an override must tell subjects apart by its
			// first argument.
			subject.Attach(V_onNetReplySubjectNotify);
			_observedList.Add(subject);
		}

		protected void ObserverLinker_Destroy()
		{
			foreach (UjSubject subject in _observedList)
				subject.Detach(V_onNetReplySubjectNotify);
			_observedList.Clear();
		}

		protected virtual void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
		{
		}

		protected virtual void V_Proc_Create()
		{
		}

		protected virtual void V_Create_End()
		{
		}

		protected virtual void V_Proc_Destroy()
		{
		}

		protected virtual void V_OnNguiEvent(aNguiEvent e)
		{
		}

		protected virtual void V_LockInput()
		{
		}

		protected virtual void V_UnlockInput()
		{
		}

		protected virtual void V_TransformSceneOut()
		{
			// Calling back at once lets switchToProc finish in the same call. An override that
			// animates must call this itself when it is done.
			MainBaseBehaviour.procMgr.finishTransformSceneOut();
		}

		protected virtual void V_TransformSceneIn()
		{
			MainBaseBehaviour.procMgr.finishTransformSceneIn();
		}
	}
}
