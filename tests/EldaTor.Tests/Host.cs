using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the stand-in server once, on a copy of patch/ that tests may change, and steps the player loop.
static class Host
{
	static Server.GameServer _server;
	public static string PatchDir;

	public static Server.GameServer Server
	{
		get
		{
			if (_server == null)
			{
				PatchDir = Path.Combine(Path.GetTempPath(), "eldator-patch-" + Guid.NewGuid().ToString("N"));
				foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "patch"), "*", SearchOption.AllDirectories))
				{
					string to = Path.Combine(PatchDir, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "patch"), f));
					Directory.CreateDirectory(Path.GetDirectoryName(to));
					File.Copy(f, to);
				}
				_server = new Server.GameServer(PatchDir, new Uri(UjApplicationSetting.PatchHost).Port);
				_server.Start();
			}
			return _server;
		}
	}

	public static EldaTor.eProcID FirstProc;

	/// <summary>
	/// Builds the scene as the example does and runs Main's start flow once: preload, the not-found atlas, the login
	/// up to its first screen, and the input lock of the tutorial's first step.
	/// </summary>
	public static void StartGame()
	{
		if (global::Main.Instance != null)
			return;
		Server.ClearRequests();
		Program.BuildScene();
		EldaTor.ProcMgr procMgr = EldaTor.MainBaseBehaviour.procMgr;
		Run(() => AtlasFetcherMgr.Instance.GetAtlasByName(AtlasFetcherMgr.Instance.textureNotFound) != null && procMgr.curProcID != EldaTor.eProcID.None);
		FirstProc = procMgr.curProcID;
		Run(() => !procMgr.IsLockInput());
	}

	public static void Run(Func<bool> done)
	{
		Assert.True(PlayerLoop.RunUntil(done, 0.02f, 20000));
	}
}
