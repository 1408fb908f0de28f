public static class gDefines
{
	public enum eGameMode
	{
		Develop,
		Game,
	}

	public static eGameMode GameMode = eGameMode.Game;

	public static string NguiPath { get { return UjApplicationSetting.DefaultNguiPath; } }

	public static string NguiFilePart { get { return AssetbundlePath.PatchHost; } }
}
