/*
 * Serializable record pairing a sprite renderer and a text mesh with a stored color.
 */
using UnityEngine;

[System.Serializable]
public struct SpriteRendererColorData
{
	public SpriteRenderer spriteRenderer;
	public TextMesh textMesh;
	public Color originColor;
	
	public SpriteRendererColorData(SpriteRenderer spriteRenderer, TextMesh textMesh, Color originColor)
	{
		this.spriteRenderer = spriteRenderer;
		this.textMesh = textMesh;
		this.originColor = originColor;
	}
}
