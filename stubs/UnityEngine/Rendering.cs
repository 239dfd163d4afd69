// Stand-in for Unity's renderers, materials, textures, sprites, text assets and text components: state only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		[NonSerialized] List<Material> m_Owned = new List<Material>();

		public bool enabled { get; set; } = true;
		/// <summary>
		/// Here visible means enabled and active in the hierarchy, unlike Unity, where it means
		/// some camera sees the renderer.
		/// </summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// As in Unity, reading material gives this renderer its own copy of the shared one, named "X (Instance)".
		public Material material
		{
			get { return Instance(0); }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				var result = new Material[m_Materials.Length];
				for (int i = 0; i < result.Length; i++) result[i] = Instance(i);
				return result;
			}
			set { sharedMaterials = value; }
		}

		Material Instance(int i)
		{
			if (i >= m_Materials.Length || m_Materials[i] == null) return null;
			if (!m_Owned.Contains(m_Materials[i]))
			{
				m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
				m_Owned.Add(m_Materials[i]);
			}
			return m_Materials[i];
		}
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		/// <summary>
		/// This stub always gives a new shader with the given name, unlike Unity's Shader.Find,
		/// which gives null when no such shader exists.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color c) ? c : Color.white;
		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
		public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out Texture t) ? t : null;
		public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) => m_Offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
		public void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }
		public Vector2 GetTextureScale(string name) => m_Scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one;
	}

	public class Texture : Object
	{
		protected Texture() { }

		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUITexture : Behaviour
	{
	}

	public class GUIText : Behaviour
	{
		Material m_Material;

		public string text = string.Empty;
		public Material material
		{
			get { return m_Material ??= new Material(Shader.Find("GUI/Text Shader")) { name = "Font Material" }; }
			set { m_Material = value; }
		}
	}
}
