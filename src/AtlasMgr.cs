public class AtlasMgr
{
	public static AtlasMgr Instance = new AtlasMgr();

	/// <summary>
	/// Gives the sprite the atlas that holds fileName; a one-sprite atlas, such as the not-found one, shows its sprite.
	/// </summary>
	public void DownLoadReply(UISprite sprite, string fileName)
	{
		UIAtlas atlas = AtlasFetcherMgr.Instance.GetAtlas(fileName);
		sprite.atlas = atlas;
		sprite.spriteName = (atlas != null && atlas.spriteList.Count == 1) ? atlas.spriteList[0].name : fileName;
	}
}
