/*
 * Pushes the static CurrentTheme to every BackgroundSprites child, checking each frame and writing
 * only when the theme differs from the last one applied.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour {
	
	public BackgroundSprites[] backgroundChilds;

	/// <summary>
	/// Nullable so that the first Update always applies the theme, even when CurrentTheme holds the
	/// enum's default value.
	/// </summary>
	private BackgroundSprites.Theme? m_appliedTheme = null;

	void Awake () {
		backgroundChilds = transform.GetComponentsInChildren<BackgroundSprites> ();
	}

	private static BackgroundSprites.Theme m_currentTheme;
	public static BackgroundSprites.Theme CurrentTheme {
		get { return m_currentTheme; }
		set { m_currentTheme = value; }
	}
	

	void Update () {
		if (m_appliedTheme != CurrentTheme) 
		{
			m_appliedTheme = CurrentTheme;
			for (int i = 0; i < backgroundChilds.Length; i++) 
			{
				backgroundChilds[i].theme = CurrentTheme;
			}
		}
	}
}
