// Stand-in for the Unity engine (headless): Transform, the hierarchy node with local and world placement.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Self is declared; Unity also has World = 0, which here can only be reached as the
	/// enum's default value.
	/// </summary>
	public enum Space
	{
		Self = 1
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos = new Vector3(0f, 0f, 0f);
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = new Vector3(1f, 1f, 1f);

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = Norm(value); }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform is null)
				{
					return localPos;
				}
				return parentTransform.TransformPoint(localPos);
			}
			set
			{
				localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
			}
		}

		public Quaternion rotation
		{
			get
			{
				if (parentTransform is null)
				{
					return localRot;
				}
				return parentTransform.rotation * localRot;
			}
			set
			{
				Quaternion v = Norm(value);
				localRot = parentTransform is null ? v : Inverse(parentTransform.rotation) * v;
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				if (parentTransform is null)
				{
					return localScl;
				}
				return Vector3.Scale(parentTransform.lossyScale, localScl);
			}
		}

		/// <summary>
		/// The point is scaled by lossyScale and then rotated, so under a rotated parent with
		/// non-uniform scale this skips the shear that Unity's full matrix gives.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public Vector3 TransformDirection(Vector3 d)
		{
			return rotation * d;
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!(t.parentTransform is null))
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; !(t is null); t = t.parentTransform)
			{
				if (ReferenceEquals(t, p))
				{
					return true;
				}
			}
			return false;
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentTransform))
			{
				return;
			}
			if (!(p is null) && p.IsChildOf(this))
			{
				Debug.LogError("SetParent: cannot parent " + name + " under its own child");
				return;
			}
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = lossyScale;
			bool wasActive = owner.activeInHierarchy;
			if (!(parentTransform is null))
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = p;
			if (!(p is null))
			{
				p.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				if (p is null)
				{
					localScl = ws;
				}
				else
				{
					Vector3 ps = p.lossyScale;
					localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				}
			}
			bool nowActive = owner.activeInHierarchy;
			if (wasActive != nowActive)
			{
				Engine.ActivationChanged(owner, nowActive);
			}
		}

		// Parents a fresh copy (Instantiate) keeping its local values, without life cycle messages.
		internal void SetParentQuiet(Transform p)
		{
			parentTransform = p;
			p.children.Add(this);
		}

		// Finds a descendant by path "a/b/c" (inactive ones too). On a placeholder, a missing path is created.
		public Transform Find(string path)
		{
			Transform t = FindPath(path);
			if (t is null && owner.placeholder && !string.IsNullOrEmpty(path))
			{
				// In Unity a missing path gives null; the created path exists only in this stub.
				t = Engine.CreatePath(this, path);
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		internal Transform FindPath(string path)
		{
			if (path == null)
			{
				return null;
			}
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (c.owner.name == part && !c.owner.destroyed)
					{
						next = c;
						break;
					}
				}
				if (next is null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		internal static Quaternion Norm(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n < 1e-12f)
			{
				return Quaternion.identity;
			}
			return q;
		}

		internal static Quaternion Inverse(Quaternion q)
		{
			q = Norm(q);
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}
}
