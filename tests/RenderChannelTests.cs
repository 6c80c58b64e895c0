/*
 * Checks the combine passes that the render channels, RenderTextureCache and TextureCombiner
 * record in a texture's layers string. Each pass appears there as " > Shader#n(params)" after the
 * source texture's name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RenderChannelTests
{
	static Texture2D Tex(string name, int size = 64)
	{
		return new Texture2D(size, size, TextureFormat.ARGB32, false) { name = name };
	}

	/// <summary>
	/// Keeps only the shader name and index of each pass. For example, "skin &gt;
	/// Custom/DifCombine#0(_CombaineTex=ink)" gives "Custom/DifCombine#0". Only one digit is
	/// matched after '#'.
	/// </summary>
	static string Passes(Texture texture)
	{
		return string.Join(" ", Regex.Matches(texture.layers, @"> (\S+#\d)").Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void DiffuseRunsOnePassForEachTextureSetInOrder()
	{
		var props = new List<RenderChannel.PropertyChannel>
		{
			new RenderChannel.PropertyChannel { tex = Tex("ink") },
			new RenderChannel.PropertyChannel(),
			new RenderChannel.PropertyChannel { texMask = Tex("mask"), texSpecular = Tex("shine") },
		};

		// The middle entry has no textures, yet the expected list still has a pass #1, so the
		// diffuse channel runs a pass for every entry, in list order.
		var result = new RenderChannelDiffuse(false, Tex("skin"), props).Render();

		Assert.IsType<Texture2D>(result);
		Assert.StartsWith("skin > ", result.layers);
		Assert.Equal("Custom/DifCombine#0 Custom/DifCombine#1 Custom/DifCombine#2", Passes(result));
		// Rendering also sets the input textures to Clamp wrapping.
		Assert.Equal(TextureWrapMode.Clamp, props[0].tex.wrapMode);
	}

	[Fact]
	public void BumpNeedsBothTexturesAndLeavesTheOriginalWithout()
	{
		var original = Tex("skin_n");
		var onlyOne = new List<RenderChannel.PropertyChannel>
		{
			new RenderChannel.PropertyChannel { bump = Tex("ink_n") },
			new RenderChannel.PropertyChannel { tex = Tex("ink") },
		};
		// No entry here has both a bump and a tex, so Render gives back the original object
		// unchanged.
		Assert.Same(original, new RenderChannelBump(false, original, onlyOne).Render());

		onlyOne.Add(new RenderChannel.PropertyChannel { tex = Tex("scar"), bump = Tex("scar_n") });
		var result = new RenderChannelBump(false, original, onlyOne).Render();
		// Only the added entry makes a pass: its bump is the combined texture and its tex supplies
		// _Alpha.
		Assert.Equal("skin_n > Custom/NormCombine#0(_CombaineTex=scar_n, _Alpha=scar)", result.layers);
	}

	[Fact]
	public void CacheHandsAFreedRenderTextureOutAgain()
	{
		var cache = new RenderTextureCache();
		var like = Tex("skin");
		var first = cache.GetFreeTexture(like);
		// Freeing a texture the cache never gave out must not make the next request return the
		// earlier one.
		cache.AddToFree(like);
		Assert.NotSame(first, cache.GetFreeTexture(like));
		cache.AddToFree(first);
		Assert.Same(first, cache.GetFreeTexture(like));
	}

	[Fact]
	public void CombinerSetsBothResultsOnTheMaterial()
	{
		var material = new Material(Shader.Find("Custom/BumpSpecRimMaskColor"));
		material.SetTexture("_MainTex", Tex("skin"));
		material.SetTexture("_BumpMap", Tex("skin_n"));
		var layer = new RenderTextureCombiner.MulTexProperty { name = "ink", tex = Tex("ink"), bump = Tex("ink_n") };

		new TextureCombiner(material, new List<RenderTextureCombiner.MulTexProperty> { layer }).Apply();

		// Apply replaces both material slots with combined results, one pass each.
		Assert.Equal("Custom/DifCombine#0", Passes(material.GetTexture("_MainTex")));
		Assert.Equal("Custom/NormCombine#0", Passes(material.GetTexture("_BumpMap")));
	}
}
