using UnityEngine;

/// <summary>
/// The draw depth of an effect among the NGUI widgets.
/// </summary>
public class UIDepth_UJ : MonoBehaviour
{
	public int depth;
}
