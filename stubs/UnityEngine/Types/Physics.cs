// Stand-in for the Unity engine (headless): Ray, RaycastHit, Physics (an empty world: nothing is hit) and LayerMask.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

		public override string ToString()
		{
			return string.Format("Origin: {0}, Dir: {1}", m_Origin, m_Direction);
		}
	}

	public struct RaycastHit
	{
		public float distance { get; set; }
	}

	public static class Physics
	{
		/// <summary>A headless world holds no physics colliders, so no ray hits anything.</summary>
		public static bool Raycast(Ray ray, float maxDistance)
		{
			return false;
		}
	}

	public struct LayerMask
	{
		private static readonly List<string> layers = new List<string>
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
		};

		/// <summary>
		/// The built-in layers keep their Unity numbers; any other name is a project layer, given the next free
		/// number from 8 on the first time it is asked for (the project settings are not here). -1 past 31.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			lock (layers)
			{
				int i = layers.IndexOf(layerName);
				if (i >= 0)
					return i;
				if (layers.Count >= 32)
					return -1;
				layers.Add(layerName);
				return layers.Count - 1;
			}
		}
	}
}
