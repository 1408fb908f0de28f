// Stand-in of NGUI's UIPanel: a plain component.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
