// Stand-in of NGUI's UILabel: a plain component holding its text and font.
using UnityEngine;

public class UILabel : UIWidget
{
	public static Font newTrueTypeFont;

	public string text = string.Empty;
	public Font trueTypeFont;
}
