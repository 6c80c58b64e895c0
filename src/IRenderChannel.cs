/*
 * A source of one texture, produced on each call to Render.
 */
using UnityEngine;

public interface IRenderChannel
{
	Texture Render();
}
