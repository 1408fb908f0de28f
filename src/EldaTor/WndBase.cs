using UnityEngine;

namespace EldaTor
{
	/// <summary>
	/// One NGUI panel of a proc. The panel comes from UIMgr and is put under the anchor of _anchor.
	/// </summary>
	public class WndBase
	{
		protected ProcBase _proc;
		protected string _prefabName;
		protected UIAnchor.Side _anchor = UIAnchor.Side.Center;
		protected bool _bUIRoot = false;
		protected bool _pixelPerfect = false;
		protected GameObject _panelGameObj;
		public int createstate = (int)createstat.NONE;
		bool _visible = false;
		bool _bLockInput = false;

		public WndBase(ProcBase proc)
		{
			_proc = proc;
		}

		public void Create(bool hide)
		{
			createstate = (int)createstat.LOADING;
			UIMgr.Instance.AddUIPanel(_prefabName, hide, this);
		}

		public void DoCreate_End(GameObject go, bool hide)
		{
			if (go == null)
			{
				createstate = (int)createstat.NONE;
				return;
			}
			_panelGameObj = Object.Instantiate(go) as GameObject;
			_panelGameObj.transform.parent = GameObject.Find("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-" + _anchor).transform;
			UjAddon_UIPanel bridge = _panelGameObj.GetComponent<UjAddon_UIPanel>();
			if (bridge != null)
				bridge.BindBridgeWnd(this);
			V_Create();
			createstate = (int)createstat.LOADEND;
			// Hidden until visible is set, so a shown panel counts as newly shown for its sound.
			_panelGameObj.SetActive(false);
			visible = !hide || _visible;
		}

		public bool visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				if (_panelGameObj == null)
				{
					// A panel that UIMgr.CheckToReleaseUI destroyed is created again on show.
					if (value && createstate == (int)createstat.NONE)
						Create(false);
					return;
				}
				UIPanelSound sound = _panelGameObj.GetComponent<UIPanelSound>();
				if (sound != null && _panelGameObj.activeSelf != value)
				{
					if (value)
						sound.OnEnableSound();
					else
						sound.OnDisableSound();
				}
				_panelGameObj.SetActive(value);
				V_postVisible(value);
			}
		}

		public void Show()
		{
			visible = true;
		}

		public void Hide()
		{
			visible = false;
		}

		public void Destroy()
		{
			V_Destroy();
			if (_panelGameObj != null)
				Object.Destroy(_panelGameObj);
			_panelGameObj = null;
			_visible = false;
			createstate = (int)createstat.NONE;
		}

		public void LockInput()
		{
			_bLockInput = true;
		}

		public void UnlockInput()
		{
			_bLockInput = false;
		}

		public void OnNguiWndEvent(aNguiEvent e)
		{
			if (_bLockInput || MainBaseBehaviour.procMgr.IsLockInput())
				return;
			if (!V_OnNguiWndEvent(e))
				_proc.OnNguiEvent(e);
		}

		/// <summary>
		/// The object of that name anywhere in the panel, or null.
		/// </summary>
		public GameObject FindPanelObject(string name)
		{
			if (_panelGameObj == null)
				return null;
			foreach (Transform t in _panelGameObj.GetComponentsInChildren<Transform>(true))
			{
				if (t.name == name)
					return t.gameObject;
			}
			return null;
		}

		public void SetEducationButton(string name)
		{
			PlayerData.instance.educationMgr.NeedToTouch(FindPanelObject(name));
		}

		public void AssignUISpriteAtlas(string name, string folder, UISprite sprite, bool resetData)
		{
			AtlasFetcherMgr.Instance.DownLoadAtlas(sprite, GetDownloadAtlasPath(name, folder), resetData);
		}

		/// <summary>
		/// The bundle path of an atlas under the patch host, e.g. "_ngui/atlases/Icon/iat101".
		/// </summary>
		public static string GetDownloadAtlasPath(string name, string folder)
		{
			return string.Format("{0}/atlases/{1}/{2}", gDefines.NguiPath, folder, name);
		}

		public static GameObject FindObjectDynamic(string name, string path)
		{
			return Resources.Load(path + "/" + name, typeof(GameObject)) as GameObject;
		}

		protected virtual void V_Create()
		{
		}

		protected virtual void V_Destroy()
		{
		}

		protected virtual void V_postVisible(bool bVisible)
		{
		}

		protected virtual bool V_OnNguiWndEvent(aNguiEvent e)
		{
			return false;
		}
	}
}
