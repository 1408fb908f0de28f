// Stand-in of the Unity engine, for running the project without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public int GetInstanceID()
		{
			return id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		/// <summary>
		/// Destruction happens at once here, so Destroy and DestroyImmediate behave the same; Unity
		/// defers Destroy to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
				obj.DestroyNow();
		}

		public static void Destroy(Object obj, float t)
		{
			if (t <= 0)
				Destroy(obj);
			else
				PlayerLoop.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go)
				return CloneTree(go);
			if (original is Component c)
				return CloneTree(c.gameObject).components[c.gameObject.components.IndexOf(c)];
			Object o = Copy(original);
			o.name = original.name + "(Clone)";
			return o;
		}

		static Object Copy(Object o)
		{
			Object c = (Object)o.MemberwiseClone();
			c.id = ++lastId;
			if (c is MonoBehaviour mb)
				mb.awoken = mb.started = mb.onEnabled = false;
			return c;
		}

		static GameObject CloneTree(GameObject src)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var objects = new List<GameObject>();
			Collect(src, map, objects);
			foreach (object copy in map.Values)
				Remap(copy, map);
			GameObject root = objects[0];
			root.transform.parentT = null;
			root.name = src.name + "(Clone)";
			foreach (GameObject g in objects)
			{
				g.isAsset = false;
				PlayerLoop.objects.Add(g);
			}
			root.Sync();
			return root;
		}

		static void Collect(GameObject g, Dictionary<object, object> map, List<GameObject> objects)
		{
			GameObject copy = (GameObject)Copy(g);
			map[g] = copy;
			objects.Add(copy);
			foreach (Component c in g.components)
				map[c] = Copy(c);
			foreach (Transform child in g.transform.children)
				Collect(child.gameObject, map, objects);
		}

		static void Remap(object target, Dictionary<object, object> map)
		{
			for (Type t = target.GetType(); t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(target);
					if (v == null)
						continue;
					Type vt = v.GetType();
					if (map.TryGetValue(v, out object mapped))
						f.SetValue(target, mapped);
					else if (v is Array a)
						f.SetValue(target, RemapList((IList)a.Clone(), vt.GetElementType(), map));
					else if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(target, RemapList((IList)Activator.CreateInstance(vt, v), vt.GetGenericArguments()[0], map));
				}
			}
		}

		static IList RemapList(IList list, Type elementType, Dictionary<object, object> map)
		{
			if (!elementType.IsValueType)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null && map.TryGetValue(list[i], out object mapped))
						list[i] = mapped;
				}
			}
			return list;
		}
	}
}
