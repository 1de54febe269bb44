// Stand-in for the Unity engine (headless): the placeholder rules that stand in for absent scene and prefab contents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int MaxDepth = 4;
		const int ListSize = 3;
		static int depth;
		static Dictionary<Type, Action<Component>> inspectorValues = new Dictionary<Type, Action<Component>>();

		internal static void Reset()
		{
			depth = 0;
			inspectorValues = new Dictionary<Type, Action<Component>>();
		}

		internal static void RegisterValues(Type type, Action<Component> set)
		{
			inspectorValues[type] = set;
		}

		// The Inspector values that the start gives a component of that type on a placeholder (after Fill, before Awake).
		internal static void SetValues(Component c)
		{
			Action<Component> set;
			if (inspectorValues.TryGetValue(c.GetType(), out set) && !c.destroyed)
			{
				set(c);
			}
		}

		internal static GameObject NewChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name, true);
			child.ruleMade = true;
			child.transformComponent.SetParentQuiet(parent.transformComponent);
			return child;
		}

		// Fills the null serialized Object fields of a component just added to a placeholder (before its Awake).
		internal static void Fill(Component c)
		{
			if (depth >= MaxDepth)
			{
				return;
			}
			depth++;
			try
			{
				Assembly engine = typeof(Object).Assembly;
				for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0)
						{
							continue;
						}
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						{
							continue;
						}
						FillField(c, c, f);
						if (c.destroyed)
						{
							return;
						}
					}
				}
				Serialized(c, c, 0);
			}
			finally
			{
				depth--;
			}
		}

		/// <summary>
		/// What the scene file gives its objects through Unity's serializer: a serialized field (public or
		/// [SerializeField], not static, not [NonSerialized]) that holds a string, a [Serializable] class, or a list or
		/// array of a serializable type is never null; classes get their fields the same way, their Object fields as the
		/// component's own. Done with the Object fields, before the component's Awake.
		/// </summary>
		static void Serialized(Component c, object target, int depth)
		{
			if (depth > 3)
			{
				return;
			}
			for (Type t = target.GetType(); t != null && t.Assembly != typeof(Component).Assembly && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)))
					{
						continue;
					}
					Type ft = f.FieldType;
					if (depth > 0)
					{
						FillField(c, target, f);
					}
					object current = f.GetValue(target);
					if (current != null)
					{
						if (IsSerializableClass(ft))
						{
							Serialized(c, current, depth + 1);
						}
						continue;
					}
					if (ft == typeof(string))
					{
						f.SetValue(target, "");
					}
					else if (IsSerializableClass(ft))
					{
						object value = Activator.CreateInstance(ft, true);
						f.SetValue(target, value);
						Serialized(c, value, depth + 1);
					}
					else if (ft.IsArray && ft.GetArrayRank() == 1 && IsSerializable(ft.GetElementType()))
					{
						f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(ft.GetGenericArguments()[0]))
					{
						f.SetValue(target, Activator.CreateInstance(ft));
					}
				}
			}
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				&& t.Assembly != typeof(object).Assembly;
		}

		static bool IsSerializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| IsSerializableClass(t) || (t.IsValueType && t.IsSerializable && t.Assembly != typeof(object).Assembly);
		}

		static bool IsObjectType(Type t)
		{
			return t != null && typeof(Object).IsAssignableFrom(t);
		}

		// Fills an Object field (or an array or list of them) of the component or of a [Serializable] class inside it.
		static void FillField(Component c, object target, FieldInfo f)
		{
			Type ft = f.FieldType;
			object value = f.GetValue(target);
			if (IsObjectType(ft))
			{
				if (value is Object o && o)
				{
					return;
				}
				Object made = Make(c, ft, f.Name);
				if (!(made is null))
				{
					f.SetValue(target, made);
				}
				return;
			}
			if (ft.IsArray && ft.GetArrayRank() == 1 && IsObjectType(ft.GetElementType()))
			{
				Array arr = (Array)value;
				if (arr == null)
				{
					arr = Array.CreateInstance(ft.GetElementType(), ListSize);
					f.SetValue(target, arr);
				}
				for (int i = 0; i < arr.Length; i++)
				{
					if (!(arr.GetValue(i) is Object e && e))
					{
						arr.SetValue(Make(c, ft.GetElementType(), f.Name + i), i);
					}
				}
				return;
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsObjectType(ft.GetGenericArguments()[0]))
			{
				Type et = ft.GetGenericArguments()[0];
				IList list = (IList)value;
				if (list == null)
				{
					list = (IList)Activator.CreateInstance(ft);
					for (int i = 0; i < ListSize; i++)
					{
						list.Add(null);
					}
					f.SetValue(target, list);
				}
				for (int i = 0; i < list.Count; i++)
				{
					if (!(list[i] is Object e && e))
					{
						list[i] = Make(c, et, f.Name + i);
					}
				}
			}
		}

		static Object Make(Component c, Type type, string name)
		{
			GameObject go = c.gameObject;
			if (type == typeof(GameObject))
			{
				return NewChild(go, name);
			}
			if (type == typeof(Transform))
			{
				return NewChild(go, name).transformComponent;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				Transform root = go.transformComponent.root;
				Component existing = null;
				// a part of the component's own code is the one under the root (deeper down, a rule-made one too); a text, a
				// sprite, a button of the engine or 2D Toolkit in the game's component is each its own
				if (type.Assembly == c.GetType().Assembly || type.IsAbstract)
				{
					existing = FindUnder(root, type, false);
					if (existing is null && (depth >= 2 || type.IsAbstract))
					{
						existing = FindUnder(root, type, true);
					}
				}
				if (!(existing is null) || type.IsAbstract)
				{
					return existing;
				}
				GameObject child = NewChild(go, name);
				return Engine.AddComponent(child, type);
			}
			if (type.IsAbstract || type == typeof(Object))
			{
				return null;
			}
			try
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			catch (Exception)
			{
				return null;
			}
		}

		// A component of that type under the root; ruleMade: also on children that the rules made.
		static Component FindUnder(Transform t, Type type, bool ruleMade)
		{
			GameObject go = t.owner;
			if (ruleMade || !go.ruleMade)
			{
				foreach (Component c in go.components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
					{
						return c;
					}
				}
			}
			foreach (Transform child in t.children)
			{
				Component c = FindUnder(child, type, ruleMade);
				if (!(c is null))
				{
					return c;
				}
			}
			return null;
		}
	}
}
