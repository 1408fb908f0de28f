// The host's part only, what Unity would do for the game: start the stand-in server, build the scene object
// _GameEntry with Main, the tracking start and the UI root on it, and step the player loop until the start flow has reached the
// tutorial's first screen or the main page.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static Server.GameServer StartServer(string patchDir)
	{
		Server.GameServer server = new Server.GameServer(patchDir, new Uri(UjApplicationSetting.PatchHost).Port);
		server.Start();
		return server;
	}

	public static GameObject BuildScene()
	{
		GameObject entry = new GameObject("_GameEntry");
		GameObject root = new GameObject("2dGUIRoot");
		root.transform.parent = entry.transform;
		root.transform.localScale = Vector3.one * (2f / Screen.height);
		GameObject camera = new GameObject("2dGUI_Camera");
		camera.transform.parent = root.transform;
		camera.AddComponent<Camera>();
		foreach (UIAnchor.Side side in Enum.GetValues(typeof(UIAnchor.Side)))
			new GameObject("2dGUI_Anchor-" + side).transform.parent = camera.transform;
		entry.AddComponent<global::Main>();
		entry.AddComponent<launch>();
		return entry;
	}

	public static int Main()
	{
		Server.GameServer server = StartServer(Path.Combine(AppContext.BaseDirectory, "patch"));
		BuildScene();
		bool done = PlayerLoop.RunUntil(() => EldaTor.MainBaseBehaviour.procMgr.curProcID != EldaTor.eProcID.None, 0.02f, 5000);
		server.Stop();
		Console.WriteLine(done ? "start flow done: " + EldaTor.MainBaseBehaviour.procMgr.curProcID : "start flow did not finish");
		return done ? 0 : 1;
	}
}
