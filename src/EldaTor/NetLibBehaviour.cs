/*
 * Runs named repeating callbacks from Unity's Update. Each registration stores an interval and a
 * next due time. Update calls each callback that is due and then reschedules it. Registering a
 * name again replaces the earlier entry and restarts its timer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EldaTor
{
	public class NetLibBehaviour : MonoBehaviour
	{
		public delegate void RegInvokeCallback(object args);

		public class RegInvokeData
		{
			public string name;
			public float interval;
			public RegInvokeCallback cb;
			public float nextTime;

			public RegInvokeData(string name, float interval, RegInvokeCallback cb)
			{
				this.name = name;
				this.interval = interval;
				this.cb = cb;
			}
		}

		Dictionary<string, RegInvokeData> _regInvokes = new Dictionary<string, RegInvokeData>();

		/// <summary>
		/// cb is called every interval seconds of game time, from Update, until IkUnRegInvoke(name).
		/// </summary>
		public void IkRegInvoke(RegInvokeData data)
		{
			data.nextTime = Time.time + data.interval;
			_regInvokes[data.name] = data;
		}

		public void IkUnRegInvoke(string name)
		{
			_regInvokes.Remove(name);
		}

		public bool IkContain(string name)
		{
			return _regInvokes.ContainsKey(name);
		}

		protected virtual void Update()
		{
			// Loops over a copy, so callbacks can register or unregister entries during the loop.
			// The ContainsValue check skips any entry removed earlier in the same pass.
			foreach (RegInvokeData data in new List<RegInvokeData>(_regInvokes.Values))
			{
				if (_regInvokes.ContainsValue(data) && Time.time >= data.nextTime)
				{
					// The next due time counts from now, so a late frame delays later calls
					// instead of firing twice. For example, an interval of 0.01 at time 1.5 fires
					// next at 1.51 or later.
					data.nextTime = Time.time + data.interval;
					data.cb(data);
				}
			}
		}
	}
}
