/// <summary>
/// One asset bundle to fetch, with its path, version, preload kind and place in the download order.
/// </summary>
public struct ABDownloadInfo
{
	public string strPath;
	public int nVersion;
	public ABDownloadTypes downloadType;
	public int nDownloadOrder;
}
