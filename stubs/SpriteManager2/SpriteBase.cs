// Stand-in of SpriteManager2's animated sprite, for running the project without SpriteManager2.
using UnityEngine;

public delegate void AnimCompleteDelegate(SpriteBase sprite);

public class SpriteBase : SpriteRoot
{
	AnimCompleteDelegate animComplete;
	bool animating, paused;
	float timer;
	int cyclesDone;

	public UVAnimation curAnim { get; private set; }
	public int curFrame { get; private set; }
	public bool reverse { get; private set; }

	internal virtual UVAnimation[] Anims { get { return null; } }

	public void SetAnimCompleteDelegate(AnimCompleteDelegate d)
	{
		animComplete = d;
	}

	public void PlayAnim(string name)
	{
		Play(Find(name), false);
	}

	public void PlayAnim(int index)
	{
		UVAnimation[] anims = Anims;
		Play(anims != null && index >= 0 && index < anims.Length ? anims[index] : null, false);
	}

	public void PlayAnimInReverse(string name)
	{
		Play(Find(name), true);
	}

	public void PauseAnim()
	{
		paused = true;
	}

	public void UnpauseAnim()
	{
		paused = false;
	}

	public bool IsAnimating()
	{
		return animating && !paused;
	}

	UVAnimation Find(string name)
	{
		if (Anims != null)
		{
			foreach (UVAnimation a in Anims)
			{
				if (a != null && a.name == name)
					return a;
			}
		}
		return null;
	}

	void Play(UVAnimation anim, bool inReverse)
	{
		if (anim == null)
			return;
		curAnim = anim;
		reverse = inReverse;
		curFrame = inReverse ? Mathf.Max(anim.frameCount - 1, 0) : 0;
		timer = 0;
		cyclesDone = 0;
		animating = true;
		paused = false;
	}

	/// <summary>
	/// Only curFrame advances here and no sprite image changes, unlike SpriteManager2, which
	/// displays each frame.
	/// </summary>
	protected virtual void Update()
	{
		if (!animating || paused || curAnim.framerate <= 0)
			return;
		timer += Time.deltaTime;
		float frameTime = 1 / curAnim.framerate;
		while (timer >= frameTime)
		{
			timer -= frameTime;
			int next = curFrame + (reverse ? -1 : 1);
			int last = curAnim.frameCount - 1;
			if (next >= 0 && next <= last)
				curFrame = next;
			else if (curAnim.loopCycles < 0 || cyclesDone < curAnim.loopCycles)
			{
				cyclesDone++;
				curFrame = reverse ? Mathf.Max(last, 0) : 0;
			}
			else
			{
				animating = false;
				if (animComplete != null)
					animComplete(this);
				return;
			}
		}
	}
}
