// Stand-in for UnityEngine.Material: a shader and its named properties (colours, textures, numbers), kept, not drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();

		Material() : this(Shader.Find("Diffuse")) { }

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
		public Color GetColor(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (Color)v : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (Texture)v : null; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (float)v : 0f; }
		public void SetVector(string propertyName, Vector4 vector) { properties[propertyName] = vector; }
		/// <summary>
		/// This always answers true and sets up no pass. Unity can answer false when the pass
		/// cannot be used, meaning nothing should be drawn.
		/// </summary>
		public bool SetPass(int pass) { return true; }

		internal override Object CloneAsset() { return new Material(this) { renderQueue = renderQueue }; }
	}
}
