// Stand-in of NGUI's UISprite: a plain component holding its atlas and sprite name.
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = string.Empty;
}
