/*
 * Defines three font-style flags and a component that holds the flags chosen for its object.
 */
using UnityEngine;

[System.Serializable]
public struct FontType
{
	/// <summary>
	/// FontHelper.Get tests these flags in order and takes the first one set.
	/// </summary>
	public bool title;
	public bool small;	
	public bool smallBold;
	
	public FontType (bool title, bool small, bool smallBold)
	{
		this.title = title;
		this.small = small;
		this.smallBold = smallBold;
	}
}

public class FontData : MonoBehaviour
{
	public FontType currentFontType;
	
	private TextMesh m_cachedTextMesh;
}
