/*
 * Composites diffuse layers. For each property it may run up to three passes in a fixed order: the
 * overlay texture, then a color mask, then a specular map. Each pass reads the result of the pass
 * before it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RenderChannelDiffuse : RenderChannel
{
	public RenderChannelDiffuse(bool nomipmap, Texture originalTex, List<PropertyChannel> props) : base (nomipmap, originalTex, "Custom/DifCombine", props) {}

	protected override void ApplyProperty(PropertyChannel property)
	{
		try
		{
			// This is set for every property, even one whose textures are all absent and which
			// therefore renders nothing.
			materialCombine.SetFloat("_specular_ratio", property.specularRatio);
			var passDiff = PassDiff.PassBase;
			if (property.tex != null)
			{
				// The Ex pass receives the overlay's pixel offset as UVs and the size ratio of
				// target to overlay.
				if (property.saveOriginalSize)
				{
					float uvX, uvY;
					ConvertPixel2Uv(property.dx, property.dy, _originalTexture, property.tex, out uvX, out uvY);
					materialCombine.SetFloat("_x_offset", uvX);
					materialCombine.SetFloat("_y_offset", uvY);
					passDiff = PassDiff.PassBaseEx;
					
					float u, v;
					
					CalculateTexUv(_originalTexture, property.tex, out u, out v);
					materialCombine.SetFloat("_u_div", u);
					materialCombine.SetFloat("_v_div", v);
				}
				
				// Clamping stops sampling from repeating past the overlay's edges. This sets the
				// wrap mode on the texture object itself, for all of its users.
				property.tex.wrapMode = TextureWrapMode.Clamp;

				materialCombine.SetTexture("_CombaineTex", property.tex);
				
				RenderToTexture((int)passDiff);
				
			}

			if (property.texMask != null)
			{
				passDiff = PassDiff.PassColorMask;
				materialCombine.SetColor("_mask_color", property.maskColor);
				materialCombine.SetTexture("_MaskTex", property.texMask);
				RenderToTexture((int)passDiff);  		   	
			}

			if (property.texSpecular != null)
			{
				passDiff = PassDiff.PassSpecular;
				materialCombine.SetTexture("_SpecularTex", property.texSpecular);
				RenderToTexture((int)passDiff);
			}
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}
}
