// Stand-in for the Unity engine (headless): calling methods by name (messages, SendMessage, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		// The most derived method of that name with 0 or 1 parameters (private ones of base classes too).
		internal static MethodInfo Find(Type type, string name)
		{
			lock (cache)
			{
				MethodInfo m;
				if (cache.TryGetValue((type, name), out m))
				{
					return m;
				}
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					MethodInfo best = null;
					foreach (MethodInfo mi in t.GetMethods(Flags))
					{
						if (mi.Name != name || mi.IsGenericMethodDefinition)
						{
							continue;
						}
						int n = mi.GetParameters().Length;
						if (n == 0 && best == null)
						{
							best = mi;
						}
						else if (n == 1)
						{
							best = mi;
						}
					}
					if (best != null)
					{
						m = best;
						break;
					}
				}
				cache[(type, name)] = m;
				return m;
			}
		}

		// Calls the method if the type has it; returns false when it has none. Exceptions are logged.
		internal static bool Call(object target, string name, object arg, bool hasArg, out object result)
		{
			result = null;
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
			{
				return false;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args;
			if (ps.Length == 0)
			{
				args = null;
			}
			else
			{
				object a = hasArg ? arg : null;
				Type pt = ps[0].ParameterType;
				// When a one-parameter method is reached without an argument, it is called here
				// with null or the type's default value, while Unity logs an error and does not
				// call it.
				if (a == null && pt.IsValueType)
				{
					a = Activator.CreateInstance(pt);
				}
				args = new object[] { a };
			}
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		internal static bool Call(object target, string name)
		{
			object r;
			return Call(target, name, null, false, out r);
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour target, string name, object arg)
		{
			object r;
			if (!Call(target, name, arg, arg != null, out r))
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started: no such method on " + target.GetType().Name);
				return null;
			}
			return r as IEnumerator;
		}

		static bool SendTo(GameObject go, string name, object arg, bool hasArg)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					object r;
					if (Call(c, name, arg, hasArg, out r))
					{
						any = true;
					}
				}
			}
			return any;
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (go.destroyed || !go.activeInHierarchy)
			{
				return;
			}
			if (!SendTo(go, name, arg, hasArg) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
			}
		}

		internal static void Broadcast(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (go.destroyed || !go.activeInHierarchy)
			{
				return;
			}
			bool any = BroadcastTo(go, name, arg, hasArg);
			if (!any && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + name + " has no receiver! (" + go.name + ")");
			}
		}

		static bool BroadcastTo(GameObject go, string name, object arg, bool hasArg)
		{
			if (!go.activeInHierarchy)
			{
				return false;
			}
			bool any = SendTo(go, name, arg, hasArg);
			foreach (Transform child in go.transformComponent.children.ToArray())
			{
				if (BroadcastTo(child.owner, name, arg, hasArg))
				{
					any = true;
				}
			}
			return any;
		}
	}

	internal static class Invokes
	{
		sealed class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float rate;
			public bool cancelled;
		}

		static List<Pending> pending = new List<Pending>();

		internal static void Reset()
		{
			pending = new List<Pending>();
		}

		internal static void Add(MonoBehaviour owner, string method, float time, float rate)
		{
			Pending p = new Pending();
			p.owner = owner;
			p.method = method;
			p.due = Time.time + time;
			p.rate = rate;
			pending.Add(p);
		}

		internal static void Cancel(MonoBehaviour owner, string method)
		{
			foreach (Pending p in pending.ToArray())
			{
				if (ReferenceEquals(p.owner, owner) && (method == null || p.method == method))
				{
					p.cancelled = true;
					pending.Remove(p);
				}
			}
		}

		internal static void Run()
		{
			foreach (Pending p in pending.ToArray())
			{
				if (p.cancelled)
				{
					continue;
				}
				if (p.owner.destroyed)
				{
					pending.Remove(p);
					continue;
				}
				if (Time.time < p.due)
				{
					continue;
				}
				if (p.rate > 0f)
				{
					p.due += p.rate;
				}
				else
				{
					pending.Remove(p);
				}
				if (!Messages.Call(p.owner, p.method))
				{
					Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
				}
			}
		}
	}
}
