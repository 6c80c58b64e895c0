/*
 * Static helpers shared by the customizer: random picks from one shared System.Random, transform
 * lookup by name, and reading a RenderTexture back into a Texture2D.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MeshUtil
{
	public static readonly System.Random _Random = new System.Random();
	/// <summary>
	/// Nine fixed colors, Color.clear among them, converted to Color32 as they are added.
	/// </summary>
	static readonly List<Color32> colors;

	static MeshUtil()
	{
		colors = new List<Color32>();
		colors.Add(Color.blue);
		colors.Add(Color.clear);
		colors.Add(Color.cyan);
		colors.Add(Color.red);
		colors.Add(Color.white);
		colors.Add(Color.yellow);
		colors.Add(Color.green);
		colors.Add(Color.magenta);
		colors.Add(Color.grey);
	}
	public static Color32 GetRandomColor()
	{
		return colors[_Random.Next(colors.Count)];
	}

	/// <summary>
	/// Orders all values of the enum by random keys and takes the first; an enum with no values
	/// gives default(T).
	/// </summary>
	public static T RandomEnumValue<T>()
	{
		return Enum.GetValues(typeof(T))
			.Cast<T>()
			.OrderBy(x => _Random.Next())
			.FirstOrDefault();
	}
	
	/// <summary>
	/// Searches the root and all its descendants, inactive ones included, and returns the first
	/// whose name matches exactly and case-sensitively, or null.
	/// </summary>
	public static Transform FindChildByName(string name, Transform root)
	{
		return FindItemByName(name, root.GetComponentsInChildren<Transform>(true));
	}
	
	public static Transform FindItemByName(string name, IEnumerable<Transform> collection)
	{
		return collection.FirstOrDefault(transform => string.Equals(transform.name, name));
	}

	static int RandomOrderKey<T>(T x)
	{
		return _Random.Next();
	}

	/// <summary>
	/// ReadPixels copies from the active render target, so src is made active and the previous
	/// target is restored afterwards. Apply uploads the pixels. On failure the error is logged and
	/// null is returned.
	/// </summary>
	public static Texture2D GetRenderTexturePixels(RenderTexture src, bool useMipMaps = true)
	{
		try
		{
			RenderTexture lastActive = RenderTexture.active;
			RenderTexture.active = src;
			Texture2D tex = new Texture2D(src.width, src.height, TextureFormat.ARGB32, useMipMaps);
			tex.ReadPixels(new Rect(0, 0, src.width, src.height), 0, 0, useMipMaps);
			tex.Apply();
			RenderTexture.active = lastActive;
			return tex;
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}

		return null;
	}
}
