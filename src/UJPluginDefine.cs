/// <summary>
/// Reads a string value for the given key from the UJPluginDefine section of the project settings.
/// </summary>
public static class UJPluginDefine
{
	public static string Define(string key)
	{
		return ProjSettingReader.Instance.getValue<string>("UJPluginDefine", key, string.Empty);
	}
}
