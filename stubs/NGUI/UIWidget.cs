// Stand-in of NGUI's widget base: a plain component holding what the project sets and reads.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
}
