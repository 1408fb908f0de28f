/*
 * Checks the UI layer on top of the running game: start-up asset caching, panel download and
 * reuse, pool release over the limit, proc switching order, message-box buttons, atlas and font
 * loading, panel sounds, depth offsets and debug watchers. TestWnd counts its create and destroy
 * callbacks and records the NGUI events that reach it. RecordProc logs each lifecycle call as
 * "procID:step" in one shared static list, so order is checked by comparing logs. Some tests
 * change UIMgr's pool, the proc type table or the scene directly, and put the pool and scene back
 * in finally blocks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using EldaTor;
using UnityEngine;
using Xunit;

public class UiTests
{
	class TestWnd : WndBase
	{
		public int created;
		public int destroyed;
		public bool childFound;
		public List<aNguiEvent> events = new List<aNguiEvent>();

		/// <summary>
		/// Every TestWnd belongs to a new empty ProcBase and loads the prefab named by prefabName.
		/// </summary>
		public TestWnd(string prefabName) : base(new ProcBase())
		{
			_prefabName = prefabName;
		}

		public GameObject panel { get { return _panelGameObj; } }

		protected override void V_Create()
		{
			created++;
			// Set during creation, so it shows the prefab's children are already under the panel
			// when V_Create runs.
			childFound = _panelGameObj.transform.Find("Btn_Close") != null;
		}

		protected override void V_Destroy()
		{
			destroyed++;
		}

		protected override bool V_OnNguiWndEvent(aNguiEvent e)
		{
			events.Add(e);
			return true;
		}
	}

	class RecordProc : ProcBase
	{
		public static List<string> calls = new List<string>();

		protected override void V_Proc_Create() { calls.Add(procID + ":create"); }
		/// <summary>
		/// Logs only the first parameter, which tests use as a marker of which call passed the
		/// list.
		/// </summary>
		public override void ReadParamater(ArrayList tmpParList) { calls.Add(procID + ":read:" + tmpParList[0]); }
		public override void InitSetting() { calls.Add(procID + ":init"); }
		public override void Show() { calls.Add(procID + ":show"); }
		public override void Hide() { calls.Add(procID + ":hide"); }
	}

	static void Click(GameObject go)
	{
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	[Fact]
	public void StartRunsVersionCheckDownloadPreloadAndLoginToTheTutorial()
	{
		Host.StartGame();
		Assert.Equal(eProcID.GachaPage, Host.FirstProc);
		Assert.True(AssetCacher.done);
		Assert.NotNull(AssetCacher.FindObject("Panel_MsgBox", AssetCacher.CacheSort.NguiPanel));
		Assert.Null(AssetCacher.FindObjectInCache("Panel_Advertise", AssetCacher.CacheSort.NguiPanel));
		AssetCacher.HandlerMsg answer = AssetCacher.HandlerMsg.error;
		// The cache is already filled by start-up, so this call answers done synchronously, before
		// the next line.
		AssetCacher.LoadPrerequisites((msg, data, url) => answer = msg, 1);
		Assert.Equal(AssetCacher.HandlerMsg.done, answer);

		UjAb.abFetcher loader = new UjAb.abFetcher(gDefines.NguiFilePart + "nguiLoader" + gDefines.NguiPath);
		Host.Run(() => loader.IsReady);
		// The same fetcher is added twice under one name and then unloaded, and the next
		// LoadPrerequisites is awaited by stepping up to 500 frames of 0.02 s.
		AssetCacher.AddFetcherToCache(ref loader, "nguiLoader");
		AssetCacher.AddFetcherToCache(ref loader, "nguiLoader");
		loader.unload();
		answer = AssetCacher.HandlerMsg.error;
		AssetCacher.LoadPrerequisites((msg, data, url) => answer = msg, 3, true);
		Assert.True(PlayerLoop.RunUntil(() => answer == AssetCacher.HandlerMsg.done, 0.02f, 500));
	}

	[Fact]
	public void PanelIsDownloadedOnceThenReusedAndEventsReachTheWindow()
	{
		Host.StartGame();
		Host.Server.ClearRequests();
		TestWnd first = new TestWnd("Panel_Advertise");
		TestWnd second = new TestWnd("Panel_Advertise");
		// Both windows ask for the same prefab: first's request makes the only .abd download and
		// loads the panel hidden, while second stays LOADING.
		first.Create(true);
		second.Create(false);
		Host.Run(() => first.createstate == (int)createstat.LOADEND);
		Assert.Single(Host.Server.requests.FindAll(r => r.Contains("Panel_Advertise.abd")));
		Assert.Equal(1, first.created);
		Assert.True(first.childFound);
		Assert.False(first.visible);
		Assert.Equal((int)createstat.LOADING, second.createstate);

		// Asked again once the prefab is cached, second finishes at once, without another
		// download, shown and parented to the centre anchor.
		second.Create(false);
		Assert.Equal((int)createstat.LOADEND, second.createstate);
		Assert.True(second.visible);
		Assert.Single(Host.Server.requests.FindAll(r => r.Contains("Panel_Advertise.abd")));
		Assert.Same(GameObject.Find("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center").transform, second.panel.transform.parent);

		GameObject close = second.panel.transform.Find("Btn_Close").gameObject;
		Click(close);
		// The second click on the same button adds no event.
		Click(close);
		Assert.Single(second.events);
		Assert.Same(close, second.events[0].fromGameObj);
		Assert.Equal(NguiEventType.onClick, second.events[0].eventType);

		List<string> warnings = new List<string>();
		Application.RegisterLogCallback((condition, stack, type) => warnings.Add(condition));
		// A forwarder with no window logs a warning naming the object and the event, and neither
		// window receives it.
		UjAddon_ForwardEvents loose = new GameObject("loose").AddComponent<UjAddon_ForwardEvents>();
		loose.onClick = true;
		Click(loose.gameObject);
		Application.RegisterLogCallback(null);
		Assert.Contains(warnings, w => w.StartsWith("loose") && w.EndsWith("onClick"));
		Assert.Empty(first.events);

		WndMessageBox box = MainBaseBehaviour.procMgr.msgBoxWnd;
		Host.Run(() => box.createstate == (int)createstat.LOADEND);
		// In black-mask mode only BlackMask shows and the label and buttons are absent; turning it
		// off hides the box, and ShowMsgBox brings back the normal layout even with the mask
		// requested.
		box.SetBlackMask(true);
		string boxPath = "_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_MsgBox(Clone)/";
		Assert.NotNull(GameObject.Find(boxPath + "BlackMask"));
		Assert.Null(GameObject.Find(boxPath + "Label_Text"));
		Assert.Null(GameObject.Find(boxPath + "Btn1"));
		box.SetBlackMask(false);
		Assert.False(box.visible);
		box.SetBlackMask(true);
		box.ShowMsgBox("title", "text", new string[] { "ok" }, null);
		Assert.Null(GameObject.Find(boxPath + "BlackMask"));
		Assert.NotNull(GameObject.Find(boxPath + "Label_Text"));
		Assert.NotNull(GameObject.Find(boxPath + "Btn1"));
		box.Hide();

		string prefabs = System.IO.Path.Combine(Host.PatchDir, "Android/_ngui/gui_prefabs/");
		// A copy of the Advertise bundle under another name downloads but holds no prefab of that
		// name, so the window returns to NONE and IkContain no longer reports UIDownloading.
		System.IO.File.Copy(prefabs + "Panel_Advertise.abd", prefabs + "Panel_NoPrefab.abd", true);
		TestWnd noPrefab = new TestWnd("Panel_NoPrefab");
		noPrefab.Create(false);
		Host.Run(() => UIMgr.Instance.DLFinish);
		Assert.Equal((int)createstat.NONE, noPrefab.createstate);
		Assert.False(Main.Instance.IkContain("UIDownloading"));
	}

	/// <summary>
	/// The pool is filled to MaxPanelNumber + 3 entries, 15 + 3 = 18 with the shipped setting. Of
	/// the test windows only hiddenA and hiddenB are destroyed, while keep, loading, shown and the
	/// newer hiddenC survive.
	/// </summary>
	[Fact]
	public void ReleaseDestroysOldestHiddenLoadedPanelsOverTheLimit()
	{
		Host.StartGame();
		UIMgr ui = UIMgr.Instance;
		Host.Run(() => ui.DLFinish);
		List<UIMgr.Panel> saved = new List<UIMgr.Panel>(ui.PanelPool);
		ui.PanelPool.Clear();
		TestWnd keep = new TestWnd("Panel_Keep");
		TestWnd hiddenA = new TestWnd("Panel_A");
		TestWnd loading = new TestWnd("Panel_L");
		TestWnd shown = new TestWnd("Panel_S");
		TestWnd hiddenB = new TestWnd("Panel_B");
		TestWnd hiddenC = new TestWnd("Panel_C");
		foreach (TestWnd w in new TestWnd[] { keep, hiddenA, shown, hiddenB, hiddenC })
			w.createstate = (int)createstat.LOADEND;
		loading.createstate = (int)createstat.LOADING;
		shown.visible = true;
		foreach (TestWnd w in new TestWnd[] { keep, hiddenA, loading, shown, hiddenB, hiddenC })
			ui.PanelPool.Add(new UIMgr.Panel(new GameObject(w == keep ? "Panel_Keep" : "Panel"), w));
		ui.PanelPool.Add(new UIMgr.Panel(new GameObject("Panel"), null));
		// The loading circle is hidden before it is put first in the pool, making it the oldest
		// entry there.
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		ui.PanelPool.Insert(0, saved.Find(p => p.WndClass is WndLoadingCircle));
		while (ui.PanelPool.Count < UjApplicationSetting.MaxPanelNumber + 3)
		{
			TestWnd filler = new TestWnd("Panel_F");
			filler.createstate = (int)createstat.LOADEND;
			filler.visible = true;
			ui.PanelPool.Add(new UIMgr.Panel(new GameObject("Panel"), filler));
		}
		// keep's prefab and GameObject are both named Panel_Keep, so it matches the sustained list
		// for the current proc.
		ui._ui_sustained_list[MainBaseBehaviour.procMgr.curProcID] = new List<string> { "Panel_Keep" };
		try
		{
			ui.CheckToReleaseUI();
		}
		finally
		{
			ui._ui_sustained_list.Clear();
			ui.PanelPool.Clear();
			// The saved pool goes back so later tests find the game's real panels.
			ui.PanelPool.AddRange(saved);
		}
		Assert.Equal(new int[] { 0, 1, 0, 0, 1, 0 }, new int[] { keep.destroyed, hiddenA.destroyed, loading.destroyed, shown.destroyed, hiddenB.destroyed, hiddenC.destroyed });
		Assert.Equal((int)createstat.NONE, hiddenA.createstate);

		// The circle shows again afterwards and its label takes the text passed in.
		MainBaseBehaviour.procMgr.ShowLoadingCircle("wait", false);
		GameObject circle = GameObject.Find("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_LoadingCircle(Clone)");
		Assert.Equal("wait", circle.transform.Find("Label_Text").GetComponent<UILabel>().text);
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
	}

	[Fact]
	public void ProcsRunTheirLifecycleAndMessageBoxButtonsAnswer()
	{
		Host.StartGame();
		ProcMgr procMgr = MainBaseBehaviour.procMgr;
		ProcMgr.procTypes[eProcID.Config] = typeof(RecordProc);
		ProcMgr.procTypes[eProcID.Friend] = typeof(RecordProc);
		RecordProc.calls.Clear();
		procMgr.switchToProc(eProcID.Config, new ArrayList { 1 });
		procMgr.pushAndSwitchToProc(eProcID.Friend, new ArrayList { 2 });
		procMgr.popAndSwitchToProc(new ArrayList { 3 }, false);
		// Popping with false returns to Config without creating it again: read, init and show run,
		// but create does not.
		Assert.Equal(new List<string> { "Config:create", "Config:read:1", "Config:init", "Config:show", "Config:hide", "Friend:create", "Friend:read:2", "Friend:init", "Friend:show", "Friend:hide", "Config:read:3", "Config:init", "Config:show" }, RecordProc.calls);
		Assert.Equal(eProcID.Config, procMgr.getCurProcID());
		string bag = "_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_Backpack(Clone)";
		procMgr.pushAndSwitchToProc(eProcID.Backpack, new ArrayList { (int)ProcBackpack.WindowType.CHOOSELIST });
		Host.Run(() => procMgr.curProcID == eProcID.Backpack && GameObject.Find(bag) != null && GameObject.Find(bag).transform.localPosition == Vector3.zero);
		GameObject bagPanel = GameObject.Find(bag);
		// Popping with true destroys the backpack panel, so the Unity object compares equal to
		// null; Config's read:4 is third from last because init and show follow it.
		procMgr.popAndSwitchToProc(new ArrayList { 4 }, true);
		Host.Run(() => procMgr.curProcID == eProcID.Config);
		Assert.Equal("Config:read:4", RecordProc.calls[RecordProc.calls.Count - 3]);
		Assert.True(bagPanel == null);

		DefConst.MsgBoxBtnID? answer = null;
		procMgr.ShowMsgBox("title", "text", new string[] { "yes", "no" }, id => answer = id);
		WndMessageBox box = procMgr.msgBoxWnd;
		Host.Run(() => box.createstate == (int)createstat.LOADEND);
		GameObject panel = GameObject.Find("_GameEntry/2dGUIRoot/2dGUI_Camera/2dGUI_Anchor-Center/Panel_MsgBox(Clone)");
		Assert.Equal("text", panel.transform.Find("Label_Text").GetComponent<UILabel>().text);
		Assert.Equal("no", panel.transform.Find("Btn2/Label").GetComponent<UILabel>().text);
		Assert.False(panel.transform.Find("Btn3").gameObject.activeSelf);

		// While input is locked, a button click neither answers nor closes the box.
		procMgr.LockInput("test");
		Click(panel.transform.Find("Btn1").gameObject);
		Assert.Null(answer);
		Assert.True(box.visible);
		procMgr.UnLockInput("test");
		Click(panel.transform.Find("Btn2").gameObject);
		Assert.Equal(DefConst.MsgBoxBtnID.BTN2, answer);
		Assert.False(box.visible);
	}

	/// <summary>
	/// Two sprites asking for icon_item share one download and one atlas, which is also found under
	/// iba201. A failed name falls back to the not-found atlas and sprite name.
	/// </summary>
	[Fact]
	public void AtlasIsFetchedOnceForSeveralSpritesAndAFailureGetsTheNotFoundAtlas()
	{
		Host.StartGame();
		Host.Server.ClearRequests();
		TestWnd wnd = new TestWnd("Panel_Advertise");
		GameObject icons = new GameObject("Icons");
		UISprite[] sprites = new UISprite[3];
		for (int i = 0; i < sprites.Length; ++i)
		{
			sprites[i] = new GameObject("sprite" + i).AddComponent<UISprite>();
			sprites[i].transform.parent = icons.transform;
		}
		wnd.AssignUISpriteAtlas("icon_item", "Icon", sprites[0], true);
		wnd.AssignUISpriteAtlas("icon_item", "Icon", sprites[1], true);
		wnd.AssignUISpriteAtlas("missing", "Icon", sprites[2], true);
		Host.Run(() => sprites[0].atlas != null && sprites[1].atlas != null && sprites[2].atlas != null);

		Assert.Single(Host.Server.requests.FindAll(r => r.Contains("/Android/_ngui/atlases/Icon/icon_item.abd")));
		Assert.Same(sprites[0].atlas, sprites[1].atlas);
		Assert.Equal("icon_item", sprites[0].spriteName);
		Assert.Same(sprites[0].atlas, AtlasFetcherMgr.Instance.GetAtlas("iba201"));
		Assert.Same(AtlasFetcherMgr.Instance.GetAtlasByName("IconGeneric_TextureNotFound"), sprites[2].atlas);
		Assert.Equal("IconGeneric_TextureNotFound", sprites[2].spriteName);

		// Fresh sprites show that, after the first batch, a known failure and a different sprite
		// of the same atlas still resolve.
		for (int i = 0; i < 2; ++i)
		{
			sprites[i] = new GameObject("late" + i).AddComponent<UISprite>();
			sprites[i].transform.parent = icons.transform;
		}
		wnd.AssignUISpriteAtlas("missing", "Icon", sprites[0], true);
		Host.Run(() => sprites[0].atlas != null);
		wnd.AssignUISpriteAtlas("iba101", "Icon", sprites[1], true);
		Host.Run(() => sprites[1].atlas != null);
		Assert.Equal("IconGeneric_TextureNotFound", sprites[0].spriteName);
		Assert.Equal("iba101", sprites[1].spriteName);
	}

	/// <summary>
	/// LoadFont runs its handler once per call: after the real load, at once on a second request
	/// for the same path, and after failures for an absent file and a bundle without a font. The
	/// failures leave the loaded font in place.
	/// </summary>
	[Fact]
	public void FontIsLoadedOnceAndTheHandlerAlwaysRuns()
	{
		Host.StartGame();
		int calls = 0;
		string path = AssetbundlePath.fontsPath + LanguageMgr.instance.getLanguageFont(null);
		FontMgr.LoadFont(path, () => calls++);
		Host.Run(() => calls == 1);
		Assert.Equal("zh_font", FontMgr.TrueTypeFont.name);
		FontMgr.LoadFont(path, () => calls++);
		Assert.Equal(2, calls);
		Font loaded = FontMgr.TrueTypeFont;
		FontMgr.LoadFont(AssetbundlePath.fontsPath + "none", () => calls++);
		Host.Run(() => calls == 3);
		Assert.Same(loaded, FontMgr.TrueTypeFont);
		string fonts = System.IO.Path.Combine(Host.PatchDir, "Android/gui/fonts/");
		// An icon atlas bundle copied under a font name loads but holds no font.
		System.IO.File.Copy(fonts + "../../_ngui/atlases/Icon/iba101.abd", fonts + "no_font.abd", true);
		FontMgr.LoadFont(AssetbundlePath.fontsPath + "no_font", () => calls++);
		Host.Run(() => calls == 4);
		Assert.Same(loaded, FontMgr.TrueTypeFont);

		// ApplyNewTrueTypeFont hands the font to both the UILabel and UIPopupList statics.
		FontMgr.ApplyNewTrueTypeFont(loaded);
		Assert.Same(loaded, UILabel.newTrueTypeFont);
		Assert.Same(loaded, UIPopupList.newTrueTypeFont);
	}

	/// <summary>
	/// With no delay the enable clip plays at once. With a delay of 0.05 it waits: two 0.02 steps
	/// reach only 0.04, and the following 0.04 step passes 0.05. With disableSound set, neither the
	/// enable nor the disable call plays anything here.
	/// </summary>
	[Fact]
	public void PanelSoundLayersAndWatchersFollowTheirSettings()
	{
		Host.StartGame();
		UIPanelSound sound = new GameObject("sound").AddComponent<UIPanelSound>();
		sound.enableClip = new AudioClip();
		NGUITools.playedSounds.Clear();
		sound.OnEnableSound();
		Assert.Single(NGUITools.playedSounds);
		sound.delay = 0.05f;
		sound.OnEnableSound();
		PlayerLoop.Step(0.02f);
		PlayerLoop.Step(0.02f);
		Assert.Single(NGUITools.playedSounds);
		PlayerLoop.Step(0.04f);
		Assert.Equal(2, NGUITools.playedSounds.Count);
		sound.disableSound = true;
		sound.OnEnableSound();
		sound.OnDisableSound();
		Assert.Equal(2, NGUITools.playedSounds.Count);

		TestWnd popup = new TestWnd("Panel_BackpackPopup");
		popup.Create(true);
		Host.Run(() => popup.createstate == (int)createstat.LOADEND);
		NGUITools.playedSounds.Clear();
		// Two Show calls, a Hide and a Destroy on the popup together play a2d_sn1001 twice.
		popup.Show();
		popup.Show();
		popup.Hide();
		popup.Destroy();
		Assert.Equal(new List<string> { "a2d_sn1001", "a2d_sn1001" }, NGUITools.playedSounds.ConvertAll(c => c.name));

		GameObject root = GameObject.Find("_GameEntry/2dGUIRoot");
		Vector3 scale = root.transform.localScale;
		try
		{
			// A z scale of 0.01 gives Top -450 + 200 = -250 and Lowest 400 + 200 = 600; updating
			// again with the root inactive leaves Top unchanged.
			root.transform.localScale = new Vector3(1, 1, 0.01f);
			DefWndOrder.UpdateOffset();
			Assert.Equal(-450 + 200f, DefWndOrder.Top, 3);
			Assert.Equal(400 + 200f, DefWndOrder.Lowest, 3);
			root.SetActive(false);
			DefWndOrder.UpdateOffset();
			Assert.Equal(-450 + 200f, DefWndOrder.Top, 3);
		}
		finally
		{
			root.SetActive(true);
			root.transform.localScale = scale;
		}

		// Eighty 0.02 s frames (1.6 s) in watch mode let the watchers fill fps and the watch
		// variables before the mode is set back to Log.
		DebugConsoleBaseBehaviour.DisplayMode = DebugConsoleBaseBehaviour.Mode.WatchVars;
		for (int i = 0; i < 80; ++i)
			PlayerLoop.Step(0.02f);
		DebugConsoleBaseBehaviour.DisplayMode = DebugConsoleBaseBehaviour.Mode.Log;
		Assert.NotNull(DebugWatcherMgr.fps);
		Assert.Equal("1", DebugConsoleBaseBehaviour.watchVars["Caching/ready"]);
		Assert.Equal("Game", DebugConsoleBaseBehaviour.watchVars["1.Build Conf"]);
		Assert.Equal(MainBaseBehaviour.procMgr.getCurProcID().ToString(), DebugConsoleBaseBehaviour.watchVars["1.eProcID"]);
	}
}
