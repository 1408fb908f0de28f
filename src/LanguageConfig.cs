/// <summary>
/// Holds string constants for language prefixes and postfixes and for the names and folders of GUI
/// assets. ABOutputPath and Ngui_DCatPath hold the same value.
/// </summary>
public class LanguageConfig
{
    public const string Cht = "zh_";
    public const string Eng = "en_";

    public const string CharacterCustomPanel = "Panel_CharCreation_edit";

    // ngui loader
    public const string Ngui_LoaderName = "nguiLoader";
    public const string Ngui_chtPath = "_ngui";
    public const string Ngui_enPath = "_ngui_en";
    public const string Ngui_mobilePath = "_ngui_mobile";

    public const string Ngui_DCatPath = "_gui";

    //output for model err
    public const string  ABOutputPath = "_gui";
    public const string  Lang_En_Postfix = "_en";
    public const string  Lang_Jp_Postfix = "_jp";
}
