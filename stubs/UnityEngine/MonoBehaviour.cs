// Stand-in of the Unity engine, for running the project without Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}

		internal virtual void Sync()
		{
		}

		internal virtual void Release()
		{
			destroyed = true;
		}

		/// <summary>
		/// The component leaves the list at once, whereas Unity's Destroy waits until the current
		/// frame ends.
		/// </summary>
		internal override void DestroyNow()
		{
			gameObject.components.Remove(this);
			Release();
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				Sync();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		internal override void Sync()
		{
			bool live = !destroyed && !gameObject.isAsset && gameObject.activeInHierarchy;
			if (live && !awoken)
			{
				awoken = true;
				PlayerLoop.Call(this, "Awake");
			}
			live = live && enabled && !destroyed && gameObject.activeInHierarchy;
			if (live && !onEnabled)
			{
				onEnabled = true;
				PlayerLoop.Call(this, "OnEnable");
			}
			else if (!live && onEnabled)
			{
				onEnabled = false;
				PlayerLoop.Call(this, "OnDisable");
			}
		}

		internal override void Release()
		{
			if (onEnabled)
			{
				onEnabled = false;
				PlayerLoop.Call(this, "OnDisable");
			}
			if (awoken)
				PlayerLoop.Call(this, "OnDestroy");
			destroyed = true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)PlayerLoop.Invoke(this, PlayerLoop.FindMethod(GetType(), methodName), null), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = this, methodName = methodName };
			c.stack.Push(routine);
			PlayerLoop.coroutines.Add(c);
			c.Run();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in PlayerLoop.coroutines)
			{
				if (c.owner == this && c.methodName == methodName)
					c.done = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in PlayerLoop.coroutines)
			{
				if (c.owner == this)
					c.done = true;
			}
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
		}

		public void CancelInvoke()
		{
			PlayerLoop.invokes.RemoveAll(i => i.owner == this);
		}

		public void CancelInvoke(string methodName)
		{
			PlayerLoop.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return PlayerLoop.invokes.Exists(i => i.owner == this && i.methodName == methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			PlayerLoop.Call(so, "Awake");
			PlayerLoop.Call(so, "OnEnable");
			return so;
		}

		internal override void DestroyNow()
		{
			PlayerLoop.Call(this, "OnDisable");
			PlayerLoop.Call(this, "OnDestroy");
			destroyed = true;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float until;
		internal int frame;
		internal bool done;

		internal void Run()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					done = true;
					return;
				}
				if (!more)
				{
					stack.Pop();
					done = stack.Count == 0;
					continue;
				}
				waitFor = top.Current;
				frame = Time.frameCount;
				if (waitFor is IEnumerator sub)
				{
					stack.Push(sub);
					continue;
				}
				if (waitFor is WaitForSeconds w)
					until = Time.time + w.seconds;
				return;
			}
		}

		internal bool ready
		{
			get
			{
				if (Time.frameCount <= frame)
					return false;
				if (waitFor is WaitForSeconds)
					return Time.time >= until;
				if (waitFor is WWW www)
					return www.isDone;
				if (waitFor is Coroutine c)
					return c.done;
				return true;
			}
		}
	}
}
