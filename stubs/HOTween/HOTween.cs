// Stand-in of HOTween, for running the project without HOTween.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		sealed class Tween
		{
			public object target;
			public float duration, elapsed;
			public int startFrame;
			public TweenParms parms;
			public Vector3[] from;
		}

		sealed class Driver : MonoBehaviour
		{
			void Update()
			{
				HOTween.Update();
			}
		}

		static List<Tween> tweens = new List<Tween>();
		static Driver driver;

		public static void To(object target, float duration, TweenParms parms)
		{
			if (driver == null)
				driver = new GameObject("HOTween").AddComponent<Driver>();
			var t = new Tween { target = target, duration = duration, parms = parms, startFrame = Time.frameCount, from = new Vector3[parms.props.Count] };
			for (int i = 0; i < t.from.Length; i++)
				t.from[i] = (Vector3)Member(target, parms.props[i].Key, null, false);
			tweens.Add(t);
		}

		static object Member(object target, string name, object value, bool set)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			PropertyInfo p = target.GetType().GetProperty(name, flags);
			FieldInfo f = p == null ? target.GetType().GetField(name, flags) : null;
			if (p == null && f == null)
				throw new ArgumentException("HOTween: " + target.GetType().Name + " has no member " + name);
			if (!set)
				return p != null ? p.GetValue(target) : f.GetValue(target);
			if (p != null)
				p.SetValue(target, value);
			else
				f.SetValue(target, value);
			return null;
		}

		static void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.target == null || t.target is UnityEngine.Object o && o == null)
				{
					tweens.Remove(t);
					continue;
				}
				if (t.startFrame == Time.frameCount)
					continue;
				t.elapsed += Time.deltaTime;
				bool done = t.elapsed >= t.duration;
				// Progress is linear whatever ease was set, unlike HOTween, which applies the
				// chosen ease type.
				float k = done ? 1 : t.elapsed / t.duration;
				for (int i = 0; i < t.from.Length; i++)
				{
					Vector3 end = t.parms.props[i].Value;
					Member(t.target, t.parms.props[i].Key, done ? end : t.from[i] + (end - t.from[i]) * k, true);
				}
				if (!done)
					continue;
				tweens.Remove(t);
				try
				{
					if (t.parms.onComplete != null)
						t.parms.onComplete(new TweenEvent(t.parms.onCompleteParms));
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
