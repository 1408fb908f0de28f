/*
 * Starts the client. Awake sets Instance and the proc manager; Start launches StartGame, which
 * runs the version check and download, then two preload calls, then guest login. A version or
 * download error ends the chain with a message box, and a login failure does the same.
 */
using System.Collections;
using Boomlagoon.JSON;
using EldaTor;
using UnityEngine;

/// <summary>
/// The behaviour the engine starts on _GameEntry: it makes the managers and runs the version check, the ordered
/// download, the preload and the guest login.
/// </summary>
public class Main : MainBaseBehaviour
{
	public static Main Instance;

	public FightMgr fightMgr = new FightMgr();
	public ActivityDataMgr activityDataMgr = new ActivityDataMgr();
	public BackgroundMgr backgroundMgr = new BackgroundMgr();
	public GameAppCustomUrl appCustomUrl = new GameAppCustomUrl();

	bool _bNguiLoaderDone = false;
	string _lastProgress = string.Empty;

	void Awake()
	{
		// Set in Awake, before any Start runs, because FightMgr, NetRequest and ObjectPoolBase run
		// their coroutines or timers on Main.Instance.
		Instance = this;
		procMgr = new ProcMgr();
		appCustomUrl.initialize();
	}

	void Start()
	{
		DefWndOrder.UpdateOffset();
		if (UjApplicationSetting.ShowFPS)
			DebugWatcherMgr.init();
		StartCoroutine(StartGame());
	}

	protected override void Update()
	{
		base.Update();
		if (UjApplicationSetting.ShowFPS)
			DebugWatcherMgr.tick();
	}

	IEnumerator StartGame()
	{
		AbVersionHolder holder = AbVersionHolder.Instance;
		yield return StartCoroutine(holder.init());
		// The download runs only if init left no error, so the single check below covers both
		// steps.
		if (holder.ErrorMsg == null)
			yield return StartCoroutine(holder.DownloadProcess(OnLoadingBar, null));
		if (holder.ErrorMsg != null)
		{
			Debug.LogError(holder.ErrorMsg);
			procMgr.ShowMsgBox(DefConst.DefString.Error, holder.ErrorMsg, new string[] { DefConst.DefString.Confirm }, null);
			yield break;
		}
		// The first preload call; its done message starts the second call in OnLoadPrerequisites.
		AssetCacher.LoadPrerequisites(OnLoadPrerequisites, 1);
	}

	void OnLoadingBar(string title, int percent)
	{
		Debug.Log(string.Format("{0} {1}%", title, percent));
	}

	void OnLoadPrerequisites(AssetCacher.HandlerMsg msg, object data, string loadUrl)
	{
		if (msg == AssetCacher.HandlerMsg.updateProgress)
		{
			string progress = string.Format("preload {0:0%} {1}", data, loadUrl);
			// Logs only when the line changes, so updates at the same percent and url are not
			// logged twice; a data of 0.5 prints as 50%.
			if (progress != _lastProgress)
				Debug.Log(progress);
			_lastProgress = progress;
		}
		else if (msg == AssetCacher.HandlerMsg.done && !_bNguiLoaderDone)
		{
			// The nguiLoader bundle has queued the font, atlas and panel bundles it lists.
			_bNguiLoaderDone = true;
			AssetCacher.LoadPrerequisites(OnLoadPrerequisites, 3, true);
		}
		else if (msg == AssetCacher.HandlerMsg.done)
		{
			// A done message after the flag is set ends the second preload; only then does guest
			// login start.
			Debug.Log("preload done");
			AtlasFetcherMgr.Instance.DownLoadAtlas(WndBase.GetDownloadAtlasPath(AtlasFetcherMgr.Instance.textureNotFound, "Icon"));
			UJPlugin plugin = gameObject.AddComponent<UJPlugin>();
			plugin.onSuccess = OnLoginSuccess;
			// Error, need-update and maintenance replies all go to OnLoginFail, which logs and
			// shows the message.
			plugin.onError = plugin.onNeedUpdate = plugin.onMaintenance = OnLoginFail;
			new UJLogin_AccBinder(plugin).RunLoginGuest(null);
		}
	}

	/// <summary>
	/// The account binder's reply carries the player's tutorial state and the server time; the card info of login follows.
	/// </summary>
	void OnLoginSuccess(string msg, JSONObject jsonData)
	{
		// Each field is copied only when present, so a reply without one keeps the earlier value.
		if (jsonData.ContainsKey("beginnerGuideStatus"))
			PlayerData.instance.beginnerGuideStatus = (int)jsonData.GetNumber("beginnerGuideStatus");
		if (jsonData.ContainsKey("characterOption"))
			PlayerData.instance.characterOption = (int)jsonData.GetNumber("characterOption");
		if (jsonData.ContainsKey("serverTime"))
			GameTime.instance.SetServerTime((int)jsonData.GetNumber("serverTime"));
		NetRequest.instance.requestCardInfo();
	}

	void OnLoginFail(string msg, JSONObject jsonData)
	{
		Debug.LogError("login: " + msg);
		procMgr.ShowMsgBox(DefConst.DefString.Error, msg, new string[] { DefConst.DefString.Confirm }, null);
	}
}
