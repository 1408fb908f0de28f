/*
 * Plays an enable clip and a disable clip through NGUITools.PlaySound at the set volume and pitch,
 * unless disableSound is set. A nonzero delay makes OnEnableSound arm a timer that FixedUpdate
 * advances, and the enable clip plays once the delay has passed.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Panel Sound")]
public class UIPanelSound : MonoBehaviour
{
	public AudioClip enableClip;
	public AudioClip disableClip;
	public float delay = 0;

	bool  _enableDelay;
	float _delayTime;
	public bool disableSound = false; //添加这条语句，控制是否播放音乐
	public float volume = 1f;
	public float pitch = 1f;
	
	public void OnEnableSound ()
    {
		if (disableSound) return;
        
		if (delay == 0)
        {
            NGUITools.PlaySound(enableClip , volume, pitch);
        }
		else
		{
			_delayTime = 0;
			_enableDelay = true;
		}
	}

	public void OnDisableSound ()
    {
		if (disableSound) return;
        NGUITools.PlaySound(disableClip, volume, pitch);
	}

	void FixedUpdate()
    {
		// A negative delay arms the timer, but the clip then never plays.
		if (_enableDelay && delay > 0f)
		{
			_delayTime += Time.fixedDeltaTime;

			if (_delayTime > delay)
			{
				_delayTime = 0;
                NGUITools.PlaySound(enableClip, volume, pitch);
				_enableDelay = false;
			}
		}
	}
}
