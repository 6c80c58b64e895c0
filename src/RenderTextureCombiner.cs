using UnityEngine;

public class RenderTextureCombiner
{
	/// <summary>
	/// One texture layer for a material: its overlay, its bump, and where the overlay goes at native size.
	/// </summary>
	public class MulTexProperty
	{
		public string name;
		public Texture2D tex;
		public Texture2D bump;
		public bool saveOriginalSize;
		public int dx;
		public int dy;
	}
}
