/*
 * Enumerates two language values; OL_CHT is zero, so it is the default.
 */
using UnityEngine;

public enum OS_LANG 
{
	OL_CHT,
	OL_ENG
}
