// Stand-in for the Unity engine (headless): Renderer, MeshRenderer and Material (values only, nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material m_Material;

		public bool enabled { get; set; } = true;

		/// <summary>The renderer's material; a blank one is made on first use if none was set.</summary>
		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material();
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
	}
}
