using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Free render textures for the passes of one channel, reused by size.
/// </summary>
public class RenderTextureCache
{
	readonly List<RenderTexture> _free = new List<RenderTexture>();

	public RenderTexture GetFreeTexture(Texture like)
	{
		var texture = _free.Find(rt => rt.width == like.width && rt.height == like.height);
		if (texture == null)
		{
			return new RenderTexture(like.width, like.height, 0);
		}
		_free.Remove(texture);
		return texture;
	}

	/// <summary>
	/// Anything but a render texture, such as the original Texture2D of the first pass, is ignored.
	/// </summary>
	public void AddToFree(Texture texture)
	{
		var rt = texture as RenderTexture;
		if (rt != null)
		{
			_free.Add(rt);
		}
	}
}
