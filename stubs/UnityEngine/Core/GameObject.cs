// Stand-in for the Unity engine (headless): GameObject, a named node holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool selfActive = true;
		internal bool placeholder;   // made by the placeholder rules (roots, prefabs, their parts)
		internal bool ruleMade;      // a child made by a rule (field, path, list element)
		internal bool prefabAsset;   // a placeholder prefab from Resources.Load: not in the scene
		internal bool keepOnLoad;    // DontDestroyOnLoad (set on roots)

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}


		internal GameObject(string name, bool isPlaceholder)
		{
			this.name = name;
			placeholder = isPlaceholder;
			transformComponent = new Transform();
			transformComponent.owner = this;
			components.Add(transformComponent);
			Engine.Register(this);
		}

		public Transform transform
		{
			get { return transformComponent; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!selfActive || destroyed)
				{
					return false;
				}
				Transform p = transformComponent.parentTransform;
				if (p is null)
				{
					return !prefabAsset;
				}
				return p.owner.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed)
			{
				return;
			}
			bool was = activeInHierarchy;
			selfActive = value;
			bool now = activeInHierarchy;
			if (was != now)
			{
				Engine.ActivationChanged(this, now);
			}
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType);
		}

		Component FindOwn(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			Component c = FindOwn(type);
			// On a placeholder object a missing component is made and returned here through
			// Engine.TryAdd; in Unity, GetComponent adds nothing and returns null.
			if (c is null && placeholder)
			{
				c = Engine.TryAdd(this, type);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string typeName)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == typeName && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					list.Add(c);
				}
			}
			return list.ToArray();
		}

		internal Component FindInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return null;
			}
			Component c = FindOwn(type);
			if (!(c is null))
			{
				return c;
			}
			foreach (Transform child in transformComponent.children)
			{
				c = child.owner.FindInChildren(type, includeInactive);
				if (!(c is null))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component c = FindInChildren(type, includeInactive);
			if (c is null && placeholder)
			{
				// On a placeholder object, a failed search is repeated over inactive children and
				// then ends by adding the component; in Unity, GetComponentInChildren never adds a
				// component and returns null when nothing matches.
				c = FindInChildren(type, true);
				if (c is null)
				{
					c = Engine.TryAdd(this, type);
				}
			}
			return c;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transformComponent; !(t is null); t = t.parentTransform)
			{
				if (!t.owner.activeInHierarchy)
				{
					continue;
				}
				Component c = t.owner.FindOwn(type);
				if (!(c is null))
				{
					return c;
				}
			}
			// A placeholder object gets a new component here after no active ancestor had one; in
			// Unity, GetComponentInParent returns null in that case.
			if (placeholder)
			{
				return Engine.TryAdd(this, type);
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options);
		}

		public void BroadcastMessage(string methodName)
		{
			Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, null, false, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, parameter, true, options);
		}

		public static GameObject Find(string name)
		{
			return Engine.FindByName(name);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
