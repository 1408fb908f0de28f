// Stand-in of the Unity engine, for running the project without Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			this.bytes = bytes;
		}

		public byte[] bytes { get; private set; }

		public string text { get { return WWW.Decode(bytes); } }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			bool prefab = systemTypeInstance == typeof(GameObject);
			// Only GameObject and types a TextAsset fits are loaded; Unity also loads textures,
			// audio and other asset types, which give null in this stub.
			if (!(prefab || systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) || !Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(file) != name || file.EndsWith(".meta"))
					continue;
				// A prefab is a file in the bundle format, e.g. fx/hit.prefab.
				if (prefab)
					return file.EndsWith(".prefab") ? AssetBundle.CreateFromMemoryImmediate(File.ReadAllBytes(file)).Load(name, systemTypeInstance) : null;
				return new TextAsset(name, File.ReadAllBytes(file));
			}
			return null;
		}

		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject g in PlayerLoop.objects)
			{
				if (type.IsInstanceOfType(g))
					list.Add(g);
				list.AddRange(g.components.FindAll(c => type.IsInstanceOfType(c)));
			}
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Null here; Unity returns an AsyncOperation.
			return null;
		}
	}
}
