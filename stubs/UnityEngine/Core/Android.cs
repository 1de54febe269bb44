// Stand-in for the Unity engine (headless): AndroidJavaObject/AndroidJavaClass, calls handed to Headless.AndroidBridge.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal string className;

		internal AndroidJavaObject()
		{
		}

		object Bridge(string method, object[] args)
		{
			Func<string, string, object[], object> bridge = Headless.AndroidBridge;
			if (bridge == null)
			{
				throw new InvalidOperationException("No Android bridge: " + className + "." + method + " (set Headless.AndroidBridge)");
			}
			return bridge(className, method, args ?? new object[0]);
		}

		T Convert<T>(object r)
		{
			if (typeof(T) == typeof(AndroidJavaObject) || typeof(T) == typeof(AndroidJavaClass))
			{
				if (r is AndroidJavaObject)
				{
					return (T)r;
				}
				// Any other answer (null, a class name) stands for an instance of that class.
				AndroidJavaObject o = typeof(T) == typeof(AndroidJavaClass) ? new AndroidJavaClass() : new AndroidJavaObject();
				o.className = r as string ?? className;
				return (T)(object)o;
			}
			if (r == null)
			{
				return default(T);
			}
			if (r is T t)
			{
				return t;
			}
			return (T)System.Convert.ChangeType(r, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Convert<T>(Bridge(methodName, args));
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Convert<T>(Bridge(methodName, args));
		}

		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, which frees the reference it holds to
		/// the Java object.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		internal AndroidJavaClass()
		{
		}

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}
	}
}
