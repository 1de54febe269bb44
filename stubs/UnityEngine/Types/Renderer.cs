// Stand-in for the Unity engine (headless): Renderer, MeshRenderer, Material and Shader (values only, nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material m_Material;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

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

		public Material sharedMaterial
		{
			get { return material; }
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public class Shader : Object
	{
		/// <summary>No shaders are compiled headless: gives a Shader that carries the name.</summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}
}
