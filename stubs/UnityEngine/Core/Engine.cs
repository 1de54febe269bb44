// Stand-in for the Unity engine (headless): the object registry, life cycle messages, destroy, Instantiate and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		sealed class PendingDestroy
		{
			public Object target;
			public float due;
		}

		static List<GameObject> objects = new List<GameObject>();
		static List<Component> live = new List<Component>();
		static List<Component> toStart = new List<Component>();
		static List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
		internal static bool inFrame;
		internal static int pendingLoad = -1;
		internal static List<AsyncOperation> pendingLoadOps = new List<AsyncOperation>();

		internal static void Reset()
		{
			// the live roots go as at the player's end, with their OnDisable and OnDestroy
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects = new List<GameObject>();
			live = new List<Component>();
			toStart = new List<Component>();
			destroyQueue = new List<PendingDestroy>();
			inFrame = false;
			pendingLoad = -1;
			pendingLoadOps = new List<AsyncOperation>();
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static bool InScene(GameObject go)
		{
			return !go.destroyed && !go.transformComponent.root.owner.prefabAsset;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (InScene(go))
				{
					yield return go;
				}
			}
		}

		internal static IEnumerable<GameObject> Roots()
		{
			foreach (GameObject go in SceneObjects())
			{
				if (go.transformComponent.parentTransform is null)
				{
					yield return go;
				}
			}
		}

		// ---- components and messages ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add " + (type == null ? "null" : type.Name) + " to " + go.name);
				return null;
			}
			if (type == typeof(Transform))
			{
				return go.transformComponent;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type req = rc.m_Type0;
				if (req != null && go.GetComponents(req).Length == 0 && !req.IsAbstract)
				{
					AddComponent(go, req);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			if (go.placeholder)
			{
				Placeholders.Fill(c);
				Placeholders.SetValues(c);
			}
			if (go.activeInHierarchy && !c.destroyed)
			{
				Awaken(c);
			}
			return c;
		}

		// The placeholder rule: GetComponent that finds nothing adds one, when the type can be added.
		internal static Component TryAdd(GameObject go, Type type)
		{
			// Unity's GetComponent never adds anything and returns null when no component matches.
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || go.destroyed)
			{
				return null;
			}
			return AddComponent(go, type);
		}

		static bool IsEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b is null || b.enabledFlag;
		}

		internal static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed)
			{
				return;
			}
			c.awoken = true;
			if (c is Transform)
			{
				return;
			}
			live.Add(c);
			toStart.Add(c);
			Messages.Call(c, "Awake");
			if (!c.destroyed && c.owner.activeInHierarchy)
			{
				SendEnable(c);
			}
		}

		static void SendEnable(Component c)
		{
			if (c.enableSent || !IsEnabled(c) || c.destroyed)
			{
				return;
			}
			c.enableSent = true;
			Messages.Call(c, "OnEnable");
		}

		static void SendDisable(Component c)
		{
			if (!c.enableSent)
			{
				return;
			}
			c.enableSent = false;
			Messages.Call(c, "OnDisable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.destroyed || !InScene(go))
			{
				return;
			}
			if (nowActive)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (!go.activeInHierarchy)
					{
						return;
					}
					if (!c.awoken)
					{
						Awaken(c);
					}
					else
					{
						SendEnable(c);
					}
				}
			}
			else
			{
				foreach (Component c in go.components.ToArray())
				{
					SendDisable(c);
				}
				Coroutines.StopAllOn(go);
			}
			foreach (Transform child in go.transformComponent.children.ToArray())
			{
				if (child.owner.selfActive)
				{
					ActivationChanged(child.owner, nowActive);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.owner is null || !b.awoken || b.destroyed || !b.owner.activeInHierarchy)
			{
				return;
			}
			if (b.enabledFlag)
			{
				SendEnable(b);
			}
			else
			{
				SendDisable(b);
			}
		}

		static void Broadcast(string message, bool needsStarted)
		{
			foreach (Component c in live.ToArray())
			{
				if (c.destroyed || (needsStarted && !c.startDone) || !IsEnabled(c) || !c.owner.activeInHierarchy)
				{
					continue;
				}
				Messages.Call(c, message);
			}
		}

		internal static void BroadcastAll(string message, object arg)
		{
			foreach (Component c in live.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour) || !c.owner.activeInHierarchy)
				{
					continue;
				}
				object r;
				Messages.Call(c, message, arg, true, out r);
			}
		}

		static void RunStarts()
		{
			foreach (Component c in toStart.ToArray())
			{
				if (c.destroyed || c.startDone)
				{
					toStart.Remove(c);
					continue;
				}
				if (!IsEnabled(c) || !c.owner.activeInHierarchy)
				{
					continue;
				}
				c.startDone = true;
				toStart.Remove(c);
				object r;
				Messages.Call(c, "Start", null, false, out r);
				if (r is IEnumerator routine && c is MonoBehaviour mb && !mb.destroyed)
				{
					Coroutines.Start(mb, routine, "Start");
				}
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			PendingDestroy p = new PendingDestroy();
			p.target = obj;
			p.due = Time.time + t;
			destroyQueue.Add(p);
		}

		static void ProcessDestroys()
		{
			foreach (PendingDestroy p in destroyQueue.ToArray())
			{
				if (p.due <= Time.time)
				{
					destroyQueue.Remove(p);
					if (!p.target.destroyed)
					{
						DestroyNow(p.target);
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
				{
					ActivationChanged(go, false);
				}
				Transform t = go.transformComponent;
				if (!(t.parentTransform is null))
				{
					t.parentTransform.children.Remove(t);
					t.parentTransform = null;
				}
				DestroyTree(go);
				return;
			}
			if (obj is Component c)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed (" + c.name + ")");
					return;
				}
				SendDisable(c);
				if (c.awoken)
				{
					Messages.Call(c, "OnDestroy");
				}
				if (c is MonoBehaviour mb)
				{
					Coroutines.StopAll(mb);
					Invokes.Cancel(mb, null);
				}
				c.destroyed = true;
				if (!(c.owner is null))
				{
					c.owner.components.Remove(c);
				}
				live.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transformComponent.children.ToArray())
			{
				DestroyTree(child.owner);
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken && !c.destroyed)
				{
					Messages.Call(c, "OnDestroy");
				}
				if (c is MonoBehaviour mb)
				{
					Coroutines.StopAll(mb);
					Invokes.Cancel(mb, null);
				}
				c.destroyed = true;
				live.Remove(c);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original is null || original.destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject src = original as GameObject;
			if (src is null && original is Component oc)
			{
				src = oc.gameObject;
			}
			if (src is null)
			{
				Object asset = original.CloneObject();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> clones = new List<Component>();
			GameObject copy = CopyTree(src, null, map, clones);
			copy.name = src.name + "(Clone)";
			foreach (Component c in clones)
			{
				Remap(c, map);
			}
			Transform st = src.transformComponent;
			Transform ct = copy.transformComponent;
			ct.localScale = st.localScale;
			if (parent is null)
			{
				ct.localPosition = position ?? st.position;
				ct.localRotation = rotation ?? st.rotation;
			}
			else
			{
				ct.localPosition = st.localPosition;
				ct.localRotation = st.localRotation;
				ct.SetParentQuiet(parent);
				if (position.HasValue)
				{
					ct.position = position.Value;
				}
				if (rotation.HasValue)
				{
					ct.rotation = rotation.Value;
				}
			}
			WakeTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parentCopy, Dictionary<Object, Object> map, List<Component> clones)
		{
			GameObject copy = new GameObject(src.name, src.placeholder);
			copy.selfActive = src.selfActive;
			copy.ruleMade = src.ruleMade;
			copy.layer = src.layer;
			copy.tag = src.tag;
			Transform st = src.transformComponent;
			Transform ct = copy.transformComponent;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			if (!(parentCopy is null))
			{
				ct.parentTransform = parentCopy;
				parentCopy.children.Add(ct);
			}
			map[src] = copy;
			map[st] = ct;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component k = (Component)c.CloneObject();
				k.owner = copy;
				k.awoken = false;
				k.startDone = false;
				k.enableSent = false;
				copy.components.Add(k);
				map[c] = k;
				clones.Add(k);
			}
			foreach (Transform child in st.children)
			{
				if (!child.owner.destroyed)
				{
					CopyTree(child.owner, ct, map, clones);
				}
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsValueType || f.FieldType == typeof(string))
					{
						continue;
					}
					object v = f.GetValue(c);
					if (v == null)
					{
						continue;
					}
					object nv = RemapValue(v, map);
					if (!ReferenceEquals(nv, v))
					{
						f.SetValue(c, nv);
					}
				}
			}
		}

		static object RemapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : v;
			}
			if (v is Array arr)
			{
				Array copy = (Array)arr.Clone();
				if (arr.Rank == 1 && !arr.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < copy.Length; i++)
					{
						object e = copy.GetValue(i);
						if (e is Object eo)
						{
							Object m;
							if (map.TryGetValue(eo, out m))
							{
								copy.SetValue(m, i);
							}
						}
					}
				}
				return copy;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList copy = (IList)Activator.CreateInstance(vt);
				foreach (object e in src)
				{
					Object m;
					if (e is Object eo && map.TryGetValue(eo, out m))
					{
						copy.Add(m);
					}
					else
					{
						copy.Add(e);
					}
				}
				return copy;
			}
			return v;
		}

		static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (go.activeInHierarchy && !c.destroyed)
				{
					Awaken(c);
				}
			}
			foreach (Transform child in go.transformComponent.children.ToArray())
			{
				WakeTree(child.owner);
			}
		}

		// ---- finding ----

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					yield return go;
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}

		internal static GameObject FindByName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool rootOnly = name.StartsWith("/");
			string[] parts = name.Trim('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in SceneObjects())
			{
				if (go.name != parts[0] || !go.activeInHierarchy)
				{
					continue;
				}
				if (rootOnly && !(go.transformComponent.parentTransform is null))
				{
					continue;
				}
				if (parts.Length == 1)
				{
					return go;
				}
				Transform t = go.transformComponent.FindPath(parts[1]);
				if (!(t is null) && t.owner.activeInHierarchy)
				{
					return t.owner;
				}
			}
			return null;
		}

		internal static Transform CreatePath(Transform from, string path)
		{
			Transform t = from;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = t.FindPath(part);
				if (next is null)
				{
					next = Placeholders.NewChild(t.owner, part).transformComponent;
				}
				t = next;
			}
			return t;
		}

		// ---- the frame ----

		internal static void Frame()
		{
			inFrame = true;
			try
			{
				Time.Advance();
				Headless.RunQueued();
				Input.Step();
				RunStarts();
				// This stub sends FixedUpdate exactly once per frame, after the Starts; Unity
				// sends it zero or more times per frame, to keep a fixed time step.
				Broadcast("FixedUpdate", true);
				Broadcast("Update", true);
				Invokes.Run();
				Coroutines.Resume(false);
				Broadcast("LateUpdate", true);
				GUI.BeginPass();
				// This stub sends OnGUI once per frame, unlike Unity, which calls it at least
				// twice per frame (once for layout and once for repaint) and again for each input
				// event.
				Broadcast("OnGUI", true);
				GUI.EndPass();
				Coroutines.Resume(true);
				ProcessDestroys();
			}
			finally
			{
				inFrame = false;
			}
			if (pendingLoad >= 0)
			{
				int index = pendingLoad;
				pendingLoad = -1;
				LoadScene(index);
				foreach (AsyncOperation op in pendingLoadOps)
				{
					op.Finish();
				}
				pendingLoadOps.Clear();
			}
		}

		// ---- scenes ----

		internal static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();

		internal static int SceneIndex(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> e in scenes)
			{
				if (e.Value.Key == name)
				{
					return e.Key;
				}
			}
			return -1;
		}

		internal static void RequestLoad(int index, AsyncOperation op)
		{
			if (!scenes.ContainsKey(index))
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been registered (Headless.RegisterScene).");
				if (op != null)
				{
					op.Finish();
				}
				return;
			}
			pendingLoad = index;
			if (op != null)
			{
				pendingLoadOps.Add(op);
			}
		}

		internal static void LoadScene(int index)
		{
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue(index, out scene))
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been registered (Headless.RegisterScene).");
				return;
			}
			foreach (GameObject root in new List<GameObject>(Roots()))
			{
				if (!root.keepOnLoad)
				{
					DestroyNow(root);
				}
			}
			foreach (PendingDestroy p in destroyQueue.ToArray())
			{
				if (p.target.destroyed)
				{
					destroyQueue.Remove(p);
				}
			}
			Application.loadedLevelNameValue = scene.Key;
			scene.Value?.Invoke();
			BroadcastAll("OnLevelWasLoaded", index);
		}
	}
}
