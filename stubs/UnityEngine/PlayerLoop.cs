// Stand-in of the Unity engine, for running the project without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
			public float repeatRate;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static float fixedTime;

		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			StartNew();
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				Send("FixedUpdate");
			}
			Send("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && (c.owner == null || !c.owner.gameObject.activeInHierarchy))
					c.done = true;
				if (!c.done && c.ready)
					c.Run();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner == null)
					invokes.Remove(i);
				else if (i.time <= Time.time)
				{
					if (i.repeatRate > 0)
						i.time += i.repeatRate;
					else
						invokes.Remove(i);
					Call(i.owner, i.methodName);
				}
			}
			Send("LateUpdate");
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					Object.Destroy(d.Key);
				}
			}
		}

		public static bool RunUntil(Func<bool> done, float deltaTime = 0.02f, int maxFrames = 10000)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
			{
				Step(deltaTime);
				Thread.Sleep(1);
			}
			return done();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.transform.parentT == null)
					Object.Destroy(g);
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
			{
				foreach (Component c in g.components)
				{
					if (c is MonoBehaviour mb)
						list.Add(mb);
				}
			}
			return list;
		}

		static void StartNew()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.onEnabled && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.onEnabled && mb.started)
					Call(mb, message);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
			}
			methods[(type, name)] = found;
			return found;
		}

		internal static object Invoke(object target, MethodInfo method, object value)
		{
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static bool Call(object target, string name, object value = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null)
				return false;
			if (Invoke(target, m, value) is IEnumerator routine && target is MonoBehaviour mb)
				mb.StartCoroutine(routine);
			return true;
		}
	}
}
