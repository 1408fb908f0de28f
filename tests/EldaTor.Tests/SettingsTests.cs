/*
 * Reads the shipped project settings through ProjSettingReader and the static setting classes,
 * checking typed values, defaults for an absent key or section, and the asset URLs and local paths
 * built from those settings.
 */
using System;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void ReaderAndSettingsReadTheShippedFilesAndBuildUrls()
	{
		ProjSettingReader reader = ProjSettingReader.Instance;
		// The third argument is the default returned when the section or key is absent, as the
		// NoSuchKey and NoSuchSection lines show.
		Assert.Equal("eldator", reader.getValue<string>("UJPluginDefine", "GameName", "x"));
		Assert.Equal(15, reader.getValue<int>("UjApplicationSetting", "MaxPanelNumber", 0));
		Assert.Equal(30f, reader.getValue<float>("UjApplicationSetting", "TargetFPS", 0f));
		Assert.Equal("def", reader.getValue<string>("UjApplicationSetting", "NoSuchKey", "def"));
		Assert.Equal(7, reader.getValue<int>("NoSuchSection", "TargetFPS", 7));
		Assert.True(UjApplicationSetting.ShowFPS);
		Assert.False(UjApplicationSetting.ShowVersion);
		Assert.Equal(UiStyle.Mobile, UjApplicationSetting.UiStyle);
		Assert.Equal(e_PlayMode.Android, UjApplicationSetting.GamePlatform);
		Assert.True(UjApplicationSetting.ABDefinitionISHD);
		Assert.Equal(1, UjApplicationSetting.DefaultAbiVersion);
		Assert.Equal(MobileEditorMouse.On, AndroidArguments_Dev.MobileEditorMouse);

		Assert.Equal("http://127.0.0.1:17771/Android/", AssetbundlePath.PatchHost);
		Assert.Equal("http://127.0.0.1:17771/Android/gui/fonts/", AssetbundlePath.fontsPath);
		Assert.Equal("http://127.0.0.1:17771/Android/design/json_pack/", AssetbundlePath.designJsonPack);
		Assert.Equal(UnityEngine.Application.dataPath + "/_AssetBundles/Android/gui/", BuildAssetStr.GuiOutPath);
		// GetTargetLocalPath keeps the path from its Assets segment onward and drops whatever
		// precedes it.
		Assert.Equal("Assets/gui/x.prefab", BuildAssetStr.GetTargetLocalPath("/work/Assets/gui/x.prefab"));
	}
}
