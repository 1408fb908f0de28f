/*
 * Mutable value type of two strings and five integers; assignment copies every field.
 */
using UnityEngine;

public struct selectedIndex
{
	public string avatar;
	public int avaModel;
	public string ani;
	public int e_ani;
	public int d_scriptFiles;
	public int d_scripts;
	public int efct;

}
