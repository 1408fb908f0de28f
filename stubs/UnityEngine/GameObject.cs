// Stand-in of the Unity engine, for running the project without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		bool dying;
		public bool isAsset;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!asset)
				PlayerLoop.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
		}

		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Sync();
		}

		internal void Sync()
		{
			foreach (Component c in components.ToArray())
				c.Sync();
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Sync();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			c.Sync();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
					return t;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
			{
				if (found != null)
					break;
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			CollectComponents(list, includeInactive);
			return list.ToArray();
		}

		void CollectComponents<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
			{
				if (c is T t)
					list.Add(t);
			}
			foreach (Transform child in transform.children)
				child.gameObject.CollectComponents(list, includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
					received |= c is MonoBehaviour && PlayerLoop.Call(c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/');
			foreach (GameObject g in PlayerLoop.objects)
			{
				if (slash < 0 && g.name == name && g.activeInHierarchy)
					return g;
				if (slash > 0 && g.transform.parentT == null && g.name == name.Substring(0, slash))
				{
					Transform t = g.transform.Find(name.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
			}
			return null;
		}

		internal override void DestroyNow()
		{
			Transform parent = transform.parentT;
			Release();
			if (parent != null)
				parent.children.Remove(transform);
			transform.parentT = null;
		}

		void Release()
		{
			if (dying)
				return;
			dying = true;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Release();
			foreach (Component c in components.ToArray())
				c.Release();
			PlayerLoop.objects.Remove(this);
			destroyed = true;
		}
	}
}
