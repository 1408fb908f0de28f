/*
 * ScriptableObject asset holding three serialized string lists, named GlobalMain, Kingdom and
 * FloatText.
 */
using System.Collections.Generic;
using UnityEngine;


public sealed class UjUIManageConfigObject : ScriptableObject
{
	#region Variables

	[SerializeField] public List<string> GlobalMain = new List<string>();
	public List<string> Kingdom = new List<string>();
	public List<string> FloatText = new List<string>();

	#endregion
}
