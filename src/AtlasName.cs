/// <summary>
/// Groups compile-time string constants that name atlases; because they are const, their values are
/// copied into every referencing assembly at build time.
/// </summary>
public static class AtlasName
{
	public const string Common = "common_01";
	public const string Main = "gui_up1_main";
	public const string IconItem = "icon_item";
	public const string IconGeneral = "icon_generic";
	public const string IconBuilding = "icon_building";
	public const string IconProduct = "icon_produdct";

	public const string Deploy = "deploy";
}
