/*
 * Tests the asset-bundle layer against the local test server. abFetcher downloads bundles by URL
 * and version, shares and unloads them, and reports failures; abInfo writes and reads a
 * fixed-length header; UjBuildInfo reads build data; AbVersionHolder checks the APK version and
 * then downloads bundles in order. The tests share the server's request log and the copied patch
 * folder, so each one clears the log first and moves any renamed file back. Host.Run steps the
 * player loop until a condition holds, and the test fails if it never does.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BundleTests
{
	[Fact]
	public void FetcherDownloadsTheVersionedBundleAndReportsAMissingOne()
	{
		Host.Server.ClearRequests();
		// The second argument is the version, sent as ?v=4 according to the request check below.
		// The patch-host prefix becomes the server's /Android/ path, and the fetcher adds the .abd
		// extension.
		UjAb.abFetcher fetcher = new UjAb.abFetcher(AssetbundlePath.PatchHost + "audio/a2d_ms0002", 4);
		Assert.True(fetcher.usable);
		// The wait ends once the bundle is ready. By then the fetch must report fpeDone and hold
		// the loaded bundle.
		Host.Run(() => fetcher.IsReady);
		Assert.True(fetcher.IsDone());
		Assert.Equal(UjAb.abFetcherProgressEnum.fpeDone, fetcher.progressType);
		Assert.Equal("a2d_ms0002", fetcher.assetBundle.LoadAll()[0].name);
		Assert.Contains("/Android/audio/a2d_ms0002.abd?v=4", Host.Server.requests);
		// This fetcher uses the same URL with no version. The check below expects it to have no
		// bytes once the first fetcher unloads, so the two share one bundle.
		UjAb.abFetcher shared = new UjAb.abFetcher(AssetbundlePath.PatchHost + "audio/a2d_ms0002");
		fetcher.unload();
		Assert.Null(fetcher.assetBundle);
		Assert.Null(shared.GetBundleByte());

		UjAb.abFetcher local = new UjAb.abFetcher("file://" + Host.PatchDir + "/Android/audio/a2d_ms0002", 4);
		Host.Run(() => local.IsReady);
		Assert.True(local.usable);
		Assert.NotNull(local.assetBundle);
		// Another fetcher for the same path, with true as the third argument, clears the bundle
		// that local holds. Unloading local after that is still allowed.
		new UjAb.abFetcher("file://" + Host.PatchDir + "/Android/audio/a2d_ms0002", 4, true);
		Assert.Null(local.assetBundle);
		local.unload();

		// No file by this name exists on the server. The wait uses IsDone because the fetch ends
		// in fpeError, with an error text and no bundle.
		UjAb.abFetcher missing = new UjAb.abFetcher(AssetbundlePath.PatchHost + "audio/none");
		Host.Run(() => missing.IsDone());
		Assert.Equal(UjAb.abFetcherProgressEnum.fpeError, missing.progressType);
		Assert.False(missing.usable);
		Assert.NotEmpty(missing.error);
		Assert.Null(missing.assetBundle);
		missing.unload();
	}

	[Fact]
	public void HeaderRoundTripsAndRejectsAWrongIdOrLength()
	{
		// The arguments are checksum, version, type and order. GetBytes and the byte-array
		// constructor must agree so that every field survives the round trip.
		UjAb.abInfo info = new UjAb.abInfo(0x0102030405060708, 7, 2, 3);
		UjAb.abInfo back = new UjAb.abInfo(info.GetBytes());
		Assert.True(back.good);
		Assert.Equal(0x0102030405060708, back.checksum);
		Assert.Equal(7, back.version);
		Assert.Equal(2, back.type);
		Assert.Equal(3, back.order);
		// ToString gives the version, then the checksum in decimal: 0x0102030405060708 is
		// 72623859790382856.
		Assert.Equal("7,72623859790382856", back.ToString());

		byte[] wrongId = info.GetBytes();
		// Changing the first byte breaks the header's identifier. Parsing then fails, and the
		// fields fall back to DefaultAbiVersion and type 1.
		wrongId[0] = (byte)'X';
		UjAb.abInfo rejected = new UjAb.abInfo(wrongId);
		Assert.False(rejected.good);
		Assert.Equal(UjApplicationSetting.DefaultAbiVersion, rejected.version);
		Assert.Equal(1, rejected.type);
		// A buffer one byte longer than abInfo.Length is rejected even though it begins with a
		// valid header, so the length must match exactly.
		byte[] longer = new byte[UjAb.abInfo.Length + 1];
		info.GetBytes().CopyTo(longer, 0);
		Assert.False(new UjAb.abInfo(longer).good);
		// The two-argument constructor leaves type at 0, unlike the type 1 of a rejected header.
		Assert.Equal(0, new UjAb.abInfo(1, 2).type);
	}

	[Fact]
	public void BuildInfoReadsTheShippedXml()
	{
		// These values come from the build XML copied with the tests. BuildID is "ver:" followed
		// by the version.
		Assert.Equal("2026-12-13 12:00", UjBuildInfo.Time);
		Assert.Equal(3, UjBuildInfo.Version);
		Assert.Equal("ver:3", UjBuildInfo.BuildID);
	}

	[Fact]
	public void VersionCheckStopsOnAnotherApkVersion()
	{
		string file = Path.GetTempFileName();
		// The version-check reply is one comma-separated line whose first field is the APK
		// version. With 2.0.0, init stops with an "Apk version Error", keeps the new version in
		// NewAPK and never becomes ready.
		File.WriteAllText(file, "2.0.0,3,1");
		Host.Server.ClearRequests();
		string holderFile = Path.Combine(Host.PatchDir, "Android/ver/abVersionHolder.abd");
		AbVersionHolder holder = AbVersionHolder.Instance;
		try
		{
			// This points the version check at the temp file. It is cleared in finally so that
			// later tests use the normal path.
			UjApplicationSetting.redirectVerCheckPath = "file://" + file;
			// Reset clears the shared singleton so that init runs from the start. A fresh UJPlugin
			// object hosts the coroutine.
			holder.Reset();
			bool done = false;
			new GameObject("runner").AddComponent<UJPlugin>().StartCoroutine(holder.init(() => done = true));
			Host.Run(() => done);
			Assert.Equal("2.0.0", holder.NewAPK);
			Assert.StartsWith("Apk version Error", holder.ErrorMsg);
			Assert.False(holder.HolderReady);

			// Now the APK version passes. The holder's own bundle is renamed away, so loading it
			// fails and ErrorMsg is set.
			File.WriteAllText(file, "1.0.0,3,1");
			File.Move(holderFile, holderFile + ".hidden");
			holder.Reset();
			done = false;
			new GameObject("runner").AddComponent<UJPlugin>().StartCoroutine(holder.init(() => done = true));
			Host.Run(() => done);
			Assert.NotEmpty(holder.ErrorMsg);
			Assert.False(holder.HolderReady);
			// A fetcher for the holder's asset is created and unloaded at once, so that no bundle
			// for it stays loaded for later tests.
			new UjAb.abFetcher(AssetbundlePath.PatchHost + AbVersionHolder.Local_Asset).unload();
		}
		finally
		{
			// Renaming the file back in finally keeps the copied patch folder whole even when an
			// assertion fails.
			if (File.Exists(holderFile + ".hidden"))
				File.Move(holderFile + ".hidden", holderFile);
			UjApplicationSetting.redirectVerCheckPath = string.Empty;
			File.Delete(file);
		}
	}

	[Fact]
	public void DownloadFetchesByOrderRetriesAFailureAndSkipsStoredVersions()
	{
		// PlayerPrefs holds the stored version of each downloaded bundle. Deleting all of them
		// makes every bundle due for download.
		PlayerPrefs.DeleteAll();
		Host.Server.ClearRequests();
		AbVersionHolder holder = AbVersionHolder.Instance;
		MonoBehaviour runner = new GameObject("runner").AddComponent<UJPlugin>();
		string audio = Path.Combine(Host.PatchDir, "Android/audio/a2d_ms0002.abd");
		string audioHidden = audio + ".hidden";
		// The audio bundle is renamed away so that its first download fails. The progress callback
		// renames it back when progress reaches 100, which lets the retry succeed.
		File.Move(audio, audioHidden);
		List<int> percents = new List<int>();
		bool closed = false;
		bool done = false;
		int failedStored = 0;

		holder.Reset();
		runner.StartCoroutine(holder.init());
		runner.StartCoroutine(holder.DownloadProcess((title, percent) =>
		{
			percents.Add(percent);
			if (percent == 100 && File.Exists(audioHidden))
			{
				// Read at that moment, the stored version must still be -1 (absent), so a failed
				// download records nothing.
				failedStored = PlayerPrefs.GetInt("audio/a2d_ms0002", -1);
				File.Move(audioHidden, audio);
			}
		}, () => closed = true, () => done = true));
		Host.Run(() => done);

		Assert.Null(holder.ErrorMsg);
		Assert.True(closed);
		Assert.Equal(-1, failedStored);
		Assert.True(holder.DownloadComplete);
		Assert.Equal(2, holder.GetAbVersion(AssetbundlePath.PatchHost + "audio/a2d_ms0002"));
		Assert.Equal(ABDownloadTypes.ABType_Preload_NoReleaseAB, holder.GetAbDownloadType(AssetbundlePath.PatchHost + "gui/fonts/zh_font"));
		Assert.Equal(1, holder.GetAbDownloadOrder(AssetbundlePath.PatchHost + "gui/fonts/zh_font"));
		// Progress starts at 0 and reaches 100 twice, once before the retry and once after it.
		// Every value except the last must be non-decreasing.
		Assert.Equal(new List<int> { 0, 100, 100 }, percents.FindAll(p => p == 0 || p == 100));
		Assert.Equal(percents.GetRange(0, percents.Count - 1), percents.GetRange(0, percents.Count - 1).OrderBy(p => p));
		List<string> requests = Host.Server.requests;
		Assert.Contains("/Android/ver/abVersionHolder.abd?v=3", requests);
		// zh_font has download order 1, so it must be requested before the scenario background.
		Assert.True(requests.IndexOf("/Android/gui/fonts/zh_font.abd?v=1") < requests.IndexOf("/Android/model/scenario/HD/bg_01.abd?v=1"));
		// The audio bundle at version 2 is requested twice: the failed attempt and the retry.
		Assert.Equal(2, requests.FindAll(r => r == "/Android/audio/a2d_ms0002.abd?v=2").Count);
		// This process requests no SD bundle and no fx bundle.
		Assert.DoesNotContain(requests, r => r.Contains("/SD/") || r.Contains("/fx/"));
		Assert.Equal(2, PlayerPrefs.GetInt("audio/a2d_ms0002", -1));
		// zh_font's download type is Preload_NoReleaseAB, so its fetcher stays in FetcherCache
		// with the bundle still loaded.
		Assert.NotNull(holder.FetcherCache["gui/fonts/zh_font"].assetBundle);

		// A second run, with the versions now stored in PlayerPrefs, must request only the holder
		// bundle. Null progress and close callbacks must be accepted.
		Host.Server.ClearRequests();
		done = false;
		holder.Reset();
		runner.StartCoroutine(holder.init());
		runner.StartCoroutine(holder.DownloadProcess(null, null, () => done = true));
		Host.Run(() => done);
		Assert.Null(holder.ErrorMsg);
		Assert.Equal(new List<string> { "/Android/ver/abVersionHolder.abd?v=3" }, Host.Server.requests.FindAll(r => r.Contains(".abd")));
	}
}
