// Stand-in of SpriteManager2's packed sprite, for running the project without SpriteManager2.
using System;

[Serializable]
public class UVAnimation
{
	public string name;
	public int frameCount = 1;
	public float framerate = 15;
	public int loopCycles;
}

public class PackedSprite : SpriteBase
{
	public UVAnimation[] animations = new UVAnimation[0];

	internal override UVAnimation[] Anims { get { return animations; } }
}
