// Stand-in for the Unity engine (headless): Resources.Load from the folder Headless.ResourcesPath, placeholders for what is absent.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif" };
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Reset()
		{
			cache = new Dictionary<string, Object>();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			Object o;
			if (cache.TryGetValue(key, out o) && o)
			{
				return o;
			}
			o = LoadFresh(path, type);
			cache[key] = o;
			return o;
		}

		/// <summary>
		/// A path with no matching file still gives a blank placeholder of the asked type here
		/// (null only for an abstract type or a failed construction), where Unity returns null.
		/// </summary>
		static Object LoadFresh(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Prefab(path, name);
				return type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
			}
			string file = FindFile(path);
			if (file != null)
			{
				Object asset = FromFile(file, name);
				if (!(asset is null) && type.IsInstanceOfType(asset))
				{
					return asset;
				}
			}
			if (type == typeof(Object))
			{
				// An untyped load of nothing: scripts load prefabs this way.
				return Prefab(path, name);
			}
			if (type.IsAbstract)
			{
				return null;
			}
			try
			{
				Object blank = (Object)Activator.CreateInstance(type, true);
				blank.name = name;
				return blank;
			}
			catch (Exception)
			{
				return null;
			}
		}

		static GameObject Prefab(string path, string name)
		{
			string key = path + "|prefab";
			Object o;
			if (cache.TryGetValue(key, out o) && o)
			{
				return (GameObject)o;
			}
			GameObject prefab = new GameObject(name, true);
			prefab.prefabAsset = true;
			cache[key] = prefab;
			return prefab;
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(Headless.ResourcesPath, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			string stem = Path.GetFileName(full);
			if (dir == null || !Directory.Exists(dir))
			{
				return null;
			}
			foreach (string f in Directory.GetFiles(dir))
			{
				string fn = Path.GetFileName(f);
				if (fn == stem || (fn.StartsWith(stem + ".") && !fn.EndsWith(".meta") && Path.GetFileNameWithoutExtension(fn) == stem))
				{
					return f;
				}
			}
			return null;
		}

		static Object FromFile(string file, string name)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			byte[] bytes = File.ReadAllBytes(file);
			if (ext == ".wav")
			{
				return AudioClip.FromWav(name, bytes);
			}
			if (Array.IndexOf(ImageExtensions, ext) >= 0 || ext == "")
			{
				Texture2D tex = new Texture2D(2, 2);
				if (ext != "")
				{
					tex.LoadImage(bytes);
				}
				tex.name = name;
				return tex;
			}
			// .txt .xml .json .bytes and anything else: a TextAsset
			return new TextAsset(name, bytes);
		}

		/// <summary>Headless, an asset holds no memory apart from its object, so there is nothing to unload.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		/// <summary>
		/// The operation is finished before it is returned, where in Unity it completes over later
		/// frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}
	}
}
