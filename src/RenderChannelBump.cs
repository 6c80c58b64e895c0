/*
 * Blends a property's bump map into a normal map through one shader pass, using the property's
 * texture as the alpha source.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RenderChannelBump : RenderChannel
{
	public RenderChannelBump(bool nomipmap, Texture originalTex, List<PropertyChannel> props) : base (nomipmap, originalTex, "Custom/NormCombine", props) {}

	protected override void ApplyProperty(PropertyChannel property)
	{
		try
		{
			
			// Properties lacking either the bump map or the texture are skipped.
			if (!property.bump || !property.tex)
			{
				return;
			}

			materialCombine.SetTexture("_CombaineTex", property.bump);
			materialCombine.SetTexture("_Alpha", property.tex);

			RenderToTexture((int)PassBump.PassBase);   
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}
}
