// A plain stand-in for the Unity engine (not Unity itself): renderers, materials and textures. It
// draws nothing; Graphics.Blit records on its target which layers went in, in order.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Renderer : Component
	{
		Material[] _materials = new Material[0];
		bool _ownCopies;

		public Material[] sharedMaterials { get { return (Material[])_materials.Clone(); } set { _materials = value; _ownCopies = false; } }

		// As in Unity, the first read gives the renderer its own copies, so shared materials never change.
		public Material[] materials
		{
			get
			{
				if (!_ownCopies)
				{
					_materials = _materials.Select(m => m == null ? null : new Material(m)).ToArray();
					_ownCopies = true;
				}
				return (Material[])_materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		public Material material { get { return materials.FirstOrDefault(); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		float[] _weights = new float[0];
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
		public Mesh sharedMesh;
		public bool useLightProbes = true;

		public void SetBlendShapeWeight(int index, float value)
		{
			if (_weights.Length <= index)
			{
				System.Array.Resize(ref _weights, index + 1);
			}
			_weights[index] = value;
		}

		public float GetBlendShapeWeight(int index) { return index < _weights.Length ? _weights[index] : 0f; }
	}

	public class Mesh : Object
	{
		public int blendShapeCount { get; internal set; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// Any name gives a shader, made on first use and reused after; Unity returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!_shaders.TryGetValue(name, out shader))
			{
				_shaders[name] = shader = new Shader { name = name };
			}
			return shader;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			shader = source.shader;
			_textures = new Dictionary<string, Texture>(source._textures);
			_colors = new Dictionary<string, Color>(source._colors);
		}

		public void SetTexture(string name, Texture value) { _textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; return _textures.TryGetValue(name, out t) ? t : null; }
		public void SetColor(string name, Color value) { _colors[name] = value; }
		public bool HasColor(string name) { return _colors.ContainsKey(name); }
		public Color GetColor(string name) { Color c; return _colors.TryGetValue(name, out c) ? c : default(Color); }
		// Nothing is drawn, so float inputs are not kept.
		public void SetFloat(string name, float value) { }

		internal string TextureNames() { return string.Join(", ", _textures.Select(p => p.Key + "=" + p.Value?.name)); }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode;

		string _layers;

		// Stand-in only: the layers this texture got, in order, as Graphics.Blit recorded them.
		public string layers { get { return _layers ?? name; } internal set { _layers = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// No pixels are read here: the texture takes the active render texture's recorded layers
		/// and the rectangle and offsets are ignored, where Unity copies the pixels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			layers = RenderTexture.active.layers;
		}

		/// <summary>
		/// Does nothing here; Unity uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object { }

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
			dest.layers = string.Format("{0} > {1}#{2}({3})", source.layers, mat.shader?.name, pass, mat.TextureNames());
		}
	}
}
