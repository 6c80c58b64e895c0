/*
 * Composites a texture by running a chain of shader passes. Render starts from the original
 * texture, and each property's ApplyProperty calls RenderToTexture, which blits the current
 * texture into a render texture from the cache and makes that the new current texture. Subclasses
 * supply the shader name and the pass logic.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class RenderChannel : IRenderChannel
{
	public class PropertyChannel
	{
		public string name = string.Empty;	
		public Texture2D tex;
		public Texture2D bump;
		public int dx;
		public int dy;
		public float ratio;
		public Texture2D texMask;
		public Texture2D texSpecular;
		public Color maskColor = Color.white;
		public float specularRatio;
		public bool useBackgroundSpecular = true;
		public bool saveOriginalSize = false;
	}
	
	/// <summary>
	/// Members are used as pass indices into the shader, so their order must match the order of the
	/// shader's passes.
	/// </summary>
	protected enum PassDiff
	{
		PassBase, 
		PassColorMask,
		PassSpecular,
		PassBaseEx,
		PassColorMaskEx,
		PassSpecularEx
		
	}

	protected enum PassBump
	{
		PassBase
	}

	

	List<PropertyChannel> properties;
	string _chname;
	string _shaderName;
	bool _nomipmap;
	Material _material;
	protected Texture _originalTexture;
	protected RenderTextureCache _renderTextureCache;
	protected Texture _currentTex;

	protected RenderChannel(bool nomipmap, Texture originalTex, string shaderName, List<PropertyChannel> props)
	{

		properties = props;
		_nomipmap = nomipmap;
		_originalTexture = originalTex;
		_shaderName = shaderName;
		_renderTextureCache = new RenderTextureCache();
	}
	protected abstract void ApplyProperty(PropertyChannel property);

	/// <summary>
	/// Created on first use and marked HideAndDontSave, so it is neither shown in the hierarchy nor
	/// saved with the scene. A missing shader is logged.
	/// </summary>
	protected Material materialCombine
	{
		get
		{
			if(_material == null)
			{
				var sh = Shader.Find(_shaderName);
				if (sh == null)
				{
					Debug.LogError(string.Format("Shader {0} is not found!", _shaderName));
				}


				_material = new Material(sh)
				{
					hideFlags = HideFlags.HideAndDontSave
				};
			}
			return _material;
		}
	}

	/// <summary>
	/// When no property renders a pass, the original texture itself is returned. Unless mipmaps are
	/// disabled, a render-texture result is read back into a Texture2D with mipmaps, and the render
	/// texture is handed back to the cache. With mipmaps disabled, the render texture is returned
	/// as is.
	/// </summary>
	public Texture Render()
	{
		try
		{
			_currentTex = _originalTexture;

			foreach(var pr in properties)
			{
				ApplyProperty(pr);
			}

			if(!_nomipmap)
			{

				var rendTexture = _currentTex as RenderTexture;
				if (null != rendTexture)
				{
					var tex = MeshUtil.GetRenderTexturePixels(rendTexture);
					_renderTextureCache.AddToFree(_currentTex);
					return tex;
				}
			}

			return _currentTex;
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}


		return null;
	}

	/// <summary>
	/// The source texture is given back to the cache only after the blit has read it.
	/// </summary>
	protected void RenderToTexture(int pass)
	{
		var rt = _renderTextureCache.GetFreeTexture(_currentTex);
		Graphics.Blit(_currentTex, rt, materialCombine, pass);

		_renderTextureCache.AddToFree(_currentTex);
		_currentTex = rt;

	}

	/// <summary>
	/// Turns a pixel offset, with dx measured from the left and dy from the top, into UVs that
	/// start at the bottom. For a 1024-pixel-high target, a 256-high overlay and dy = 50, the
	/// overlay's bottom sits at 1024 - 256 - 50 = 718, so uvY ≈ 0.70; dx = 100 on a 1024-wide
	/// target gives uvX ≈ 0.098.
	/// </summary>
	protected void ConvertPixel2Uv(int dx, int dy, Texture inTex, Texture combineTex, out float uvX, out float uvY)
	{
		var inTexWidth = (double) inTex.width;
		var inTexHeight = (double) inTex.height;
		var inTexY = inTexHeight - combineTex.height - dy;
		uvX = (float) (dx/inTexWidth);
		uvY = (float) (inTexY/inTexHeight);
	}

	/// <summary>
	/// Ratio of target size to overlay size; for example, 1024 over 256 gives 4.
	/// </summary>
	protected void CalculateTexUv(Texture rt, Texture2D bt, out float uDiv, out float vDiv)
	{
		uDiv = (float)((double)rt.width/bt.width);
		vDiv = (float)((double)rt.height/bt.height);
	}

}
