/*
 * Tests small stored-data helpers. DevPrefsMgr keeps an account in PlayerPrefs; UjAbNguiLoader
 * ignores repeated names per load type; UjAbVersionHolder turns its parallel lists into a tag
 * dictionary in which a later tag wins; UjAbLoadAsyncListingHolder records each object's type.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HolderTests
{
	[Fact]
	public void DevPrefsKeepTheAccountAndNoServer()
	{
		PlayerPrefs.DeleteAll();
		// After DeleteAll, both the account and the game server read as empty strings.
		Assert.Equal(string.Empty, DevPrefsMgr.GetAccount());
		DevPrefsMgr.SetAccount("tester");
		Assert.Equal("tester", DevPrefsMgr.GetAccount());
		Assert.Equal(string.Empty, DevPrefsMgr.GetGsrv());
	}

	[Fact]
	public void HoldersRejectRepeatsAndMismatchedLists()
	{
		UjAbNguiLoader loader = ScriptableObject.CreateInstance<UjAbNguiLoader>();
		loader.AppendLoadObj(UjAbNguiLoader.NguiLoadType.Atlas, "atlas_a");
		loader.AppendLoadObj(UjAbNguiLoader.NguiLoadType.Atlas, "atlas_a");
		// The same name under another load type is kept, because repeats are checked per type
		// list.
		loader.AppendLoadObj(UjAbNguiLoader.NguiLoadType.Panel, "atlas_a");
		Assert.Equal(new List<string> { "atlas_a" }, loader.atlasLoadList);
		Assert.Equal(new List<string> { "atlas_a" }, loader.panelLoadList);

		UjAbVersionHolder holder = ScriptableObject.CreateInstance<UjAbVersionHolder>();
		holder.appendOneTag("a", 1);
		// Tag b gets version 2, download type 2 and order 3. Tag a is added twice and ends with
		// the later version, 5.
		holder.appendOneTag("b", 2, 2, 3);
		holder.appendOneTag("a", 5);
		Dictionary<string, ABDownloadInfo> dic = new Dictionary<string, ABDownloadInfo>();
		holder.fillTagToVerDic(ref dic);
		Assert.Equal(2, dic.Count);
		Assert.Equal(5, dic["a"].nVersion);
		Assert.Equal(ABDownloadTypes.ABType_Preload_NoReleaseAB, dic["b"].downloadType);
		Assert.Equal(3, dic["b"].nDownloadOrder);

		UjAbVersionHolder broken = ScriptableObject.CreateInstance<UjAbVersionHolder>();
		// Only the private version list is set, so the lists differ in length. fillTagToVerDic
		// then leaves the dictionary empty.
		typeof(UjAbVersionHolder).GetField("_verList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(broken, new List<int> { 1 });
		Dictionary<string, ABDownloadInfo> untouched = new Dictionary<string, ABDownloadInfo>();
		broken.fillTagToVerDic(ref untouched);
		Assert.Empty(untouched);

		UjAbLoadAsyncListingHolder listing = ScriptableObject.CreateInstance<UjAbLoadAsyncListingHolder>();
		listing.construct();
		GameObject go = new GameObject("listed");
		listing.appendOne(go);
		listing.appendOne(go.transform);
		// An AudioClip has no type of its own in the list, so it is stored as eUnknown, and
		// eUnknown maps back to Object.
		listing.appendOne(new AudioClip());
		Assert.Equal(3, listing.ObjCount);
		Assert.Equal(new List<UjAbLoadAsyncListingHolder.ObjectTypeEnum> { UjAbLoadAsyncListingHolder.ObjectTypeEnum.eGameObject, UjAbLoadAsyncListingHolder.ObjectTypeEnum.eTransform, UjAbLoadAsyncListingHolder.ObjectTypeEnum.eUnknown }, listing.ObjTypeList);
		Assert.Equal(typeof(Object), listing.TypeFromEnum(UjAbLoadAsyncListingHolder.ObjectTypeEnum.eUnknown));
	}
}
