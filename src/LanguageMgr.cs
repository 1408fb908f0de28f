public class LanguageMgr
{
	public static LanguageMgr instance = new LanguageMgr();

	public OS_LANG language = OS_LANG.OL_CHT;

	/// <summary>
	/// The font bundle of a language prefix such as LanguageConfig.Eng; null takes the current language.
	/// </summary>
	public string getLanguageFont(string langPrefix)
	{
		if (langPrefix == null)
			langPrefix = (language == OS_LANG.OL_ENG) ? LanguageConfig.Eng : LanguageConfig.Cht;
		return langPrefix + "font";
	}
}
