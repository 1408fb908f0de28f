// Stand-in of NGUI's UIAtlas: a plain component holding its material and sprite list.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
	}

	public Material spriteMaterial;
	public List<Sprite> spriteList = new List<Sprite>();

	public List<string> GetListOfSprites()
	{
		List<string> names = new List<string>();
		foreach (Sprite s in spriteList)
			names.Add(s.name);
		return names;
	}
}
