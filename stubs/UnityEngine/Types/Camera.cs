// Stand-in for the Unity engine (headless): Camera (draws nothing; screen and world points by plain orthographic maths).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public RenderTexture targetTexture { get; set; }

		/// <summary>The first enabled camera on an active object (no tags here), or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled)
						return c;
				}
				return null;
			}
		}

		/// <summary>Draws nothing.</summary>
		public void Render()
		{
		}

		private float PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		private float PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		/// <summary>World units per screen pixel: the view is 2 * orthographicSize units high (any camera is treated as orthographic, unrotated).</summary>
		private float UnitsPerPixel { get { return orthographicSize * 2f / PixelHeight; } }

		/// <summary>z of the point is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(cam.x + (position.x - PixelWidth / 2f) * k, cam.y + (position.y - PixelHeight / 2f) * k, cam.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			float k = UnitsPerPixel;
			return new Vector3((position.x - cam.x) / k + PixelWidth / 2f, (position.y - cam.y) / k + PixelHeight / 2f, position.z - cam.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, transform.rotation * Vector3.forward);
		}
	}
}
