// Stand-in of SpriteManager2's sprite base, for running the project without SpriteManager2.
using UnityEngine;

public delegate void SpriteResizedDelegate(float width, float height, SpriteRoot sprite);

public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 offset;
	public float width = 1, height = 1;
	SpriteResizedDelegate resized;

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetOffset(Vector3 o)
	{
		offset = o;
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
		if (resized != null)
			resized(w, h, this);
	}

	public void SetSpriteResizedDelegate(SpriteResizedDelegate d)
	{
		resized = d;
	}
}
