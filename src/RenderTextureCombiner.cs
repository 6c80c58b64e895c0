using UnityEngine;

public class RenderTextureCombiner
{
	/// <summary>
	/// One texture layer for a material: its overlay and its bump.
	/// </summary>
	public class MulTexProperty
	{
		public string name;
		public Texture2D tex;
		public Texture2D bump;
	}
}
