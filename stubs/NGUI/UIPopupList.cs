// Stand-in of NGUI's UIPopupList: a plain component holding its font.
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static Font newTrueTypeFont;

	public Font trueTypeFont;
}
