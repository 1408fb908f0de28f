/// <summary>
/// How a bundle is handled at download time, as one of three preload kinds numbered 0 to 2.
/// </summary>
public enum ABDownloadTypes
{
	ABType_Preload = 0,
	ABType_Dont_Preload = 1,
	ABType_Preload_NoReleaseAB = 2,
}
