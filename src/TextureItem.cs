using UnityEngine;

[System.Serializable]
public class TextureItem : BaseItem {
	
    /// <summary>
    /// Flag for texture items; none of the shown builders use it, nor dx and dy.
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
