/*
 * Copies each layer property into a render channel property, then renders diffuse and bump results
 * from the material's current _MainTex and _BumpMap and sets them back on the same material. Each
 * call reads the textures already set, so a second Apply layers the properties over the first
 * result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Layers the properties over the material's _MainTex and _BumpMap and sets both results back.
/// </summary>
public class TextureCombiner
{
	readonly Material _material;
	readonly List<RenderTextureCombiner.MulTexProperty> _properties;

	public TextureCombiner(Material material, List<RenderTextureCombiner.MulTexProperty> properties)
	{
		_material = material;
		_properties = properties;
	}

	public void Apply()
	{
		var channels = _properties.Select(p => new RenderChannel.PropertyChannel
		{
			name = p.name,
			tex = p.tex,
			bump = p.bump,
			saveOriginalSize = p.saveOriginalSize,
			dx = p.dx,
			dy = p.dy
		}).ToList();

		_material.SetTexture("_MainTex", new RenderChannelDiffuse(false, _material.GetTexture("_MainTex"), channels).Render());
		_material.SetTexture("_BumpMap", new RenderChannelBump(false, _material.GetTexture("_BumpMap"), channels).Render());
	}
}
