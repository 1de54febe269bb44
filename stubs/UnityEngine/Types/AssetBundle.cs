// Stand-in for the Unity engine (headless): AssetBundle, a container whose assets load blank (the bundles' contents are not read).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private readonly List<Object> loaded = new List<Object>();
		private bool unloaded;

		/// <summary>The bundle's main asset: a blank placeholder prefab named after the bundle.</summary>
		public Object mainAsset
		{
			get { return Load(name, typeof(GameObject)); }
		}

		/// <summary>
		/// A blank asset of the asked type named after the asset: a placeholder prefab for a GameObject, a new
		/// instance otherwise. Null once the bundle is unloaded.
		/// </summary>
		public Object Load(string name, Type type)
		{
			if (unloaded)
			{
				Debug.LogError("AssetBundle " + this.name + " was unloaded: cannot load " + name);
				return null;
			}
			Object asset;
			if (type == typeof(GameObject) || type == typeof(Object) || type == null)
			{
				GameObject go = new GameObject(name, true);
				go.prefabAsset = true;
				asset = go;
			}
			else
			{
				asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
			}
			loaded.Add(asset);
			return asset;
		}

		/// <summary>Frees the bundle; with true, also destroys the assets loaded from it.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			unloaded = true;
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in loaded)
					DestroyImmediate(o, true);
			}
			loaded.Clear();
		}
	}
}
