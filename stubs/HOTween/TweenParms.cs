// Stand-in of HOTween's tween parameters, for running the project without HOTween.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
	}

	public class TweenParms
	{
		internal List<KeyValuePair<string, Vector3>> props = new List<KeyValuePair<string, Vector3>>();
		internal TweenDelegate.TweenCallbackWParms onComplete;
		internal object[] onCompleteParms;
		internal EaseType ease = EaseType.Linear;

		/// <summary>
		/// Only Vector3 end values are accepted here, while HOTween's Prop accepts any object.
		/// </summary>
		public TweenParms Prop(string propertyName, Vector3 endValue)
		{
			props.Add(new KeyValuePair<string, Vector3>(propertyName, endValue));
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms callback, params object[] parms)
		{
			onComplete = callback;
			onCompleteParms = parms;
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}
	}
}
