using UnityEngine;

[System.Serializable]
public class TextureItem : BaseItem {
	
    /// <summary>
    /// Places the overlay at its native size, dx and dy pixels from the top left of the body
    /// part's texture, instead of stretching it over the whole texture.
    /// </summary>
    public bool saveOriginalSize = false;
    public string diftexture;
    public string specular;
    public int dx;
    public int dy;
    /// <summary>
    /// Layer order when combining textures on one body part; lower values come first.
    /// </summary>
    public int zOrder;
}
