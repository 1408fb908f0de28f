/*
 * Spawns, places and animates short-lived visual effect objects, and tracks the ones it creates.
 * Effect rows come from the design table; prefabs come either from EffectObjectPoolMgr when asset
 * bundles are on, or from local lookup through WndBase.FindObjectDynamic. Each prefab is cloned,
 * parented under a reference or parent object, given a UIDepth_UJ depth and scheduled for
 * destruction. The ToTarget variants also start a linear HOTween move toward a target. That tween
 * either finishes in TweenComplete or in a caller callback. CastEffect and CastEffectToTarget add
 * every clone to the static effectObjList, which RemoveAllEffect empties.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

using EldaTor;

public class EffectManager {
	
	public EffectManager () {
		
	}
	
	#region Constants
	/// <summary>
	/// Added to EFFECT_DEPTH_TOP, so a normal effect gets depth 100 + 1 = 101.
	/// </summary>
	const int EFFECT_DEPTH_ADJUST = 1;
	const int EFFECT_DEPTH_TOP = 100;
	/// <summary>
	/// Subtracted from nDepthRef for ground effects, so the default reference of 100 gives depth
	/// 99.
	/// </summary>
	const int EFFECT_DEPTH_BACK = -1;	
	#endregion

	/// <summary>
	/// Plays the effect row's sound and clones its prefab under Reference if given, otherwise under
	/// parent. The clone sits at local origin and is destroyed after fDestroyTime seconds. It
	/// returns silently if the effect row, prefab, parent or UIDepth_UJ component is missing.
	/// </summary>
	public static void CastEffect (int nEffectID, 
		GameObject parent, 
		int nMiro,
		float fDestroyTime,
		bool bGround = false, 
		GameObject Reference = null, 
		int nDepthRef = EFFECT_DEPTH_TOP)
	{
		Transform Ref = null;		
		Transform parentRef = null;
		
		if (Reference != null) 
		{
			parentRef = Reference.transform;
		}
		
		
		EffectRow effect = DesignTableMgr.Instance.GetEffectData((uint)nEffectID);
		if (effect == null)	return;
		
		string strSoundFileName = null;

		if(strSoundFileName == string.Empty)
		{
			DLog.Debug(effect.filename + "sound name is empty");
		}
		AudioMgr.Instance.Play2DSound(effect.sound);
		GameObject tmpObj = null;
		GameObject cloneObj = null;
		if(UjApplicationSetting.IsLoadFromAssetBundle)
		{
			tmpObj = EffectObjectPoolMgr.instance.GetObject(effect.filename) as GameObject;
		}
		else
		{
			tmpObj = WndBase.FindObjectDynamic(effect.filename, "fx");
		}

		if( tmpObj == null )
			return;

		cloneObj = GameObject.Instantiate(tmpObj) as GameObject;
		effectObjList.Add(cloneObj);
		
		if (cloneObj == null || parent == null) return;
		// Kept inactive while depth, parent and position are set, then shown at the end.
		cloneObj.SetActive(false);
		UIDepth_UJ _depth = cloneObj.GetComponent<UIDepth_UJ>();
		if(_depth == null) return;
		_depth.depth = EFFECT_DEPTH_TOP + EFFECT_DEPTH_ADJUST;

		if (parentRef != null)
		{
			cloneObj.transform.parent = parentRef;
		}
		else
		{
			cloneObj.transform.parent = parent.transform;
		}
			
		cloneObj.transform.localPosition = new Vector3(0, 0, 0);
			
		if (bGround)
		{
			Ref = cloneObj.transform;
			if (parentRef != null)
			{
				// The local position was just zeroed, so this moves the clone down by half the
				// reference's y scale. For example, a reference scale y of 3 gives local y -1.5.
				cloneObj.transform.localPosition = new Vector3(Ref.localPosition.x, Ref.localPosition.y - parentRef.localScale.y / 2,0);
			}
			else
			{
				// Without a reference, the drop is a fixed 0.3 world units below the parent's
				// origin.
				cloneObj.transform.position = new Vector3(Ref.position.x, Ref.position.y - 0.3f, 0);
			}
			_depth.depth = nDepthRef + EFFECT_DEPTH_BACK;
		}
		
		cloneObj.SetActive(true);

		GameObject.Destroy(cloneObj, fDestroyTime);

		cloneObj = null;	
	}
	
	/// <summary>
	/// Z offsets for placing effects in front of their parent; -0.1 puts a clone slightly nearer
	/// than the parent plane.
	/// </summary>
	static float EFFECT_LAYER_ADJUST = -.1f;
	static float EFFECT_LAYER_TOP = 0;
	static float EFFECT_LAYER_BACK = 7;

	/// <summary>
	/// Clones an effect like CastEffect, then tweens its world position to the target's x and y
	/// over Duration seconds. The clone keeps its own z. The default completion handler is
	/// TweenComplete.
	/// </summary>
	public static void CastEffectToTarget (int nEffectID, GameObject parent, GameObject target, float Duration , bool bRotation, float fDestroyTime, GameObject Reference = null, TweenDelegate.TweenCallbackWParms callback = null, object objArg = null, 
	int nDepthRef = EFFECT_DEPTH_TOP)
			{
			Transform Ref = null;

			if (Reference != null) 
			{
				Ref = Reference.transform;
			}

			EffectRow effect = DesignTableMgr.Instance.GetEffectData((uint)nEffectID);
			if (effect == null)	return;

			string strSoundFileName = null;

			if(strSoundFileName == string.Empty)
			{
				DLog.Debug(effect.filename + "sound name is empty");
			}
			AudioMgr.Instance.Play2DSound(effect.sound);
			
			GameObject tmpObj = null;
			GameObject cloneObj = null;
			if(UjApplicationSetting.IsLoadFromAssetBundle)
			{
				tmpObj = EffectObjectPoolMgr.instance.GetObject(effect.filename) as GameObject;
			}
			else
			{
				tmpObj = WndBase.FindObjectDynamic(effect.filename, "fx");
			}
			if( tmpObj == null )
				return;
			cloneObj = GameObject.Instantiate(tmpObj) as GameObject;
			effectObjList.Add(cloneObj);
			cloneObj.SetActive(false);
			
			if (cloneObj == null || parent == null) return;

			UIDepth_UJ _depth = cloneObj.GetComponent<UIDepth_UJ>();
			if(_depth == null) return;
			_depth.depth = EFFECT_DEPTH_TOP + EFFECT_DEPTH_ADJUST;
			
			if (Ref != null)
			{
				cloneObj.transform.parent = Ref;
			}
			else
			{
				cloneObj.transform.parent = parent.transform;
			}
			
			// Z is pushed forward by both objects' absolute depths plus the adjust. For example, a
			// parent z of 2 and a target z of -3 give -(2 + 3) - 0.1 = -5.1.
			cloneObj.transform.localPosition = 
				new Vector3(0, 0, - (Mathf.Abs(parent.transform.localPosition.z) + 
				                     Mathf.Abs(target.transform.localPosition.z)) + 
				            EFFECT_LAYER_ADJUST);
			
			// Rotation
			float rotateDegree = 0; 
			if (bRotation)
			{
				rotateDegree = EffectManager.GetAngle(parent.transform, target.transform);
				
				// A negative x scale mirrors the parent, so the angle is negated to keep the
				// effect pointing at the target.
				if (parent.transform.localScale.x < 0) rotateDegree *= -1;
				
				cloneObj.transform.localRotation	 = Quaternion.Euler(0, 0, rotateDegree );
			}
			
			// When the parent is turned 180 degrees or more about y, the clone's z is replaced
			// with the parent's local z.
			if (parent.transform.localRotation.eulerAngles.y >= 180 )
			{
				cloneObj.transform.localPosition = new Vector3(cloneObj.transform.localPosition.x, cloneObj.transform.localPosition.x, parent.transform.localPosition.z);
			}
			
			cloneObj.SetActive(true);

			// HOT
			Vector3 tmpVec3 = target.transform.position;
			tmpVec3 = new Vector3(tmpVec3.x, tmpVec3.y, cloneObj.transform.position.z);
			
			TweenParms tParms = new TweenParms();
			// A custom callback receives (clone, objArg, fDestroyTime). Without both a callback
			// and objArg, TweenComplete gets (clone, fDestroyTime), the layout it reads.
			if(callback != null && objArg != null)
			tParms.Prop("position", tmpVec3).OnComplete(callback, cloneObj, objArg, fDestroyTime).Ease(EaseType.Linear);
			else
			tParms.Prop("position", tmpVec3).OnComplete(new TweenDelegate.TweenCallbackWParms(TweenComplete), cloneObj, fDestroyTime).Ease(EaseType.Linear);
			HOTween.To(cloneObj.transform, Duration, tParms);
	}

	/// <summary>
	/// Moves an existing object to EndTag's world x and y, keeping its own z. StartTag, if given,
	/// only supplies a starting local position in the object's own parent space.
	/// </summary>
	public static void MoveObjToTarget(GameObject objEffect, GameObject EndTag, float fDuration, TweenDelegate.TweenCallbackWParms callback = null, 
			float fDestroyTime = 0f, GameObject StartTag = null, int nDepthRef = EFFECT_DEPTH_TOP)
	{
		if( objEffect == null || EndTag == null ) 
			return;

		if( StartTag != null )
		{
			objEffect.transform.localPosition = new Vector3(StartTag.transform.localPosition.x, 
				StartTag.transform.localPosition.y, StartTag.transform.localPosition.z );
		}
		
		// 設定移動位置
		Vector3 tmpVec3 = EndTag.transform.position;
		tmpVec3 = new Vector3(tmpVec3.x, tmpVec3.y, objEffect.transform.position.z);
		
		TweenParms tParms = new TweenParms();
		// Both callback paths pass (objEffect, fDestroyTime). With the default fDestroyTime of 0,
		// TweenComplete destroys the object as soon as the move ends.
		if( callback != null )
			tParms.Prop("position", tmpVec3).OnComplete(callback, objEffect, fDestroyTime).Ease(EaseType.Linear);
		else
			tParms.Prop("position", tmpVec3).OnComplete(new TweenDelegate.TweenCallbackWParms(TweenComplete), objEffect, fDestroyTime).Ease(EaseType.Linear);
		HOTween.To(objEffect.transform, fDuration, tParms);
		
	}
		
	/// <summary>
	/// Destroys every tracked clone still alive. Clones already removed by their destroy timers
	/// compare equal to null under Unity and are skipped. The list is then emptied.
	/// </summary>
	public static void RemoveAllEffect()
	{
		string strlist = string.Empty;
		for( int i = 0; i < effectObjList.Count; ++i )
		{
			if( effectObjList[i] != null )
			{
				strlist += effectObjList[i].name + ",";
				GameObject.Destroy(effectObjList[i]);
			}
		}

		effectObjList.Clear();

		if( string.IsNullOrEmpty(strlist) )
			return;

	}

	/// <summary>
	/// Shared by all callers. It grows with each CastEffect and CastEffectToTarget clone until
	/// RemoveAllEffect clears it.
	/// </summary>
	static List<GameObject> effectObjList = new List<GameObject>();

	// 重設物體
	public static void ResetObject(GameObject obj, bool bPosion, bool bRotation, bool bScale)
	{
		if (obj == null)
			return;
		
		if (bPosion)
		{
			obj.transform.localPosition = new Vector3(0,0,0);
		}
		
		if (bRotation)
		{
			obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
		
		if (bScale)
		{
			// Scale becomes zero, so the object draws at no size until something rescales it.
			obj.transform.localScale = new Vector3(0, 0, 0);
		}
	}
	
	public static float GetAngle(Transform transformSource, Transform transformTo)
	{
		float angle = 0;
		float deltaAngle360;
		
		Vector3 relativePos;
		
		// Get target's position with transformSource as anchor
		relativePos = transformSource.InverseTransformPoint(transformTo.position);
		
		// Get angle with arctan method. Result: angle -180 ~ +180
		deltaAngle360 = Mathf.Atan2(relativePos.y, relativePos.x) * 180 / Mathf.PI;
		// For example, a target at local (0, 1) relative to the source gives atan2(1, 0) = 90
		// degrees, and (-1, 0) gives 180.
		angle = angle + deltaAngle360;
		
		return angle;
	}
	
	public static void TweenComplete(TweenEvent e)
	{
		// Expects parms[0] to be the object and parms[1] its destroy delay, as passed by the
		// default OnComplete setups in this class.
		if (e.parms.Length < 2) return;
		if (e.parms[0] as GameObject == null) return;
		
		// The delay is read through ToString, so any boxed number works. A value that does not
		// parse throws.
		float tDeleyTime = float.Parse(e.parms[1].ToString());

		// A negative delay leaves the object alive. For example, 0.5 destroys it half a second
		// after the tween ends.
		if (tDeleyTime >= 0f)
        {
			GameObject.Destroy(e.parms[0] as GameObject, tDeleyTime);
			e.parms[0] = null;
        }
	}
	
	// 播放部分內建動畫
	public static void PlayAnimat(GameObject obj)
	{
		Animation anim = null;
		if (obj == null)
			return;
		
		// Only the first Animation found on the object or its children is played.
		anim = obj.GetComponentInChildren<Animation>();
		if (anim == null)
			return;
		
		anim.Play();
	}
	
	// 播完動畫後resize
	public static void ResizeAnimat(GameObject obj)
	{
		Animation anim = null;
		if (obj == null)
			return;
		
		anim = obj.GetComponentInChildren<Animation>();
		if (anim == null)
			return;
		
		anim.gameObject.transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Clones a prefab found by name and path under parent at z -0.1 and unit scale, and returns
	/// the clone. Destruction is scheduled first; Destroy is deferred, so the clone can still be
	/// parented and positioned afterward.
	/// </summary>
	public static GameObject CastEffectByName( string path, string name, GameObject parent, float fDestroy = 2.0f )
	{
		GameObject poolObj = null;
		GameObject cloneObj = null;
		
		poolObj = WndBase.FindObjectDynamic(name, path);
		if( poolObj == null || parent == null )
			return null;
		cloneObj = GameObject.Instantiate(poolObj) as GameObject;
		if (cloneObj == null) 
			return null;
		
		GameObject.Destroy(cloneObj, fDestroy);
		cloneObj.transform.parent = parent.transform;
		cloneObj.transform.localPosition = new Vector3(0, 0, EFFECT_LAYER_ADJUST);
		cloneObj.transform.localScale = new Vector3(1,1,1);
		
		return cloneObj;
	}
	
	public static GameObject CastEffectFromTarget( string path, string name, GameObject parent, GameObject target, float fDestroy = 2.0f, int nDepthRef = EFFECT_DEPTH_TOP )
	{
		GameObject poolObj = null;
		GameObject cloneObj = null;
		                              
        // The source is a child of target at "path/name". For example, path "fx" and name "hit"
        // look up target's child "fx/hit".
        Transform child = target.transform.FindChild( path + "/"+  name );
		if( child == null )
			return null;
		poolObj = child.gameObject;	
	
		if( poolObj == null || parent == null )
			return null;
		cloneObj = GameObject.Instantiate(poolObj) as GameObject;
		if (cloneObj == null) 
			return null;
		
	GameObject.Destroy(cloneObj, fDestroy);
		cloneObj.transform.parent = parent.transform;
		cloneObj.transform.localPosition = new Vector3(0, 0, EFFECT_LAYER_ADJUST);
		cloneObj.transform.localScale = new Vector3(1,1,1);
		// The source child may be inactive, so the clone is switched on explicitly.
		cloneObj.SetActive( true );
		
		return cloneObj;
	}

	/// <summary>
	/// Works like CastEffectToTarget for a prefab found by name. The clone sits at z 0 under
	/// parent, with unit scale and no mirroring of the angle.
	/// </summary>
	public static void CastEffectByName_ToTarget (string path, string name, GameObject parent, GameObject target, float Duration , bool bRotation, float fDestroyTime, TweenDelegate.TweenCallbackWParms callback = null, object objArg = null)
	{
		GameObject poolObj = null;
		GameObject cloneObj = null;
		
		poolObj = WndBase.FindObjectDynamic( name, path );
		if( poolObj == null || parent == null )
			return;
		cloneObj = GameObject.Instantiate(poolObj) as GameObject;
		cloneObj.SetActive(false);
		if (cloneObj == null) 
			return;
		
		cloneObj.transform.parent = parent.transform;
		cloneObj.transform.localPosition = new Vector3(0, 0, EFFECT_LAYER_TOP);
		cloneObj.transform.localScale = new Vector3(1, 1, 1);
		
		// Rotation
		float rotateDegree = 0; 
		if (bRotation)
		{
			rotateDegree = EffectManager.GetAngle(parent.transform, target.transform);
			cloneObj.transform.localRotation	 = Quaternion.Euler(0, 0, rotateDegree );
		}
		
		cloneObj.SetActive(true);
		
		// HOT
		Vector3 tmpVec3 = target.transform.position;
		tmpVec3 = new Vector3(tmpVec3.x, tmpVec3.y, cloneObj.transform.position.z);
		
		TweenParms tParms = new TweenParms();
		if(callback != null && objArg != null)
			tParms.Prop("position", tmpVec3).OnComplete(callback, cloneObj, objArg, fDestroyTime).Ease(EaseType.Linear);
		else
			tParms.Prop("position", tmpVec3).OnComplete(new TweenDelegate.TweenCallbackWParms(TweenComplete), cloneObj, fDestroyTime).Ease(EaseType.Linear);
		HOTween.To(cloneObj.transform, Duration, tParms);
	}
}
