using UnityEngine;

public class BackgroundManager : MonoBehaviour {
	
	public BackgroundSprites[] backgroundChilds;

	/// <summary>
	/// Nullable so the first Update always applies the theme, even when it equals the enum's
	/// default.
	/// </summary>
	private BackgroundSprites.Theme? m_appliedTheme = null;

	void Awake () {
		// Only active children found at Awake are updated; children added later are not.
		backgroundChilds = transform.GetComponentsInChildren<BackgroundSprites> ();
	}

	/// <summary>
	/// Static, so one assignment reaches every BackgroundManager on its next Update.
	/// </summary>
	private static BackgroundSprites.Theme CurrentTheme;
	public static BackgroundSprites.Theme CurrentTheme1 {
		get { return CurrentTheme; }
		set { CurrentTheme = value; }
	}
	

	void Update () {
		if (m_appliedTheme != CurrentTheme1) 
		{
			m_appliedTheme = CurrentTheme1;
			for (int i = 0; i < backgroundChilds.Length; i++) 
			{
				backgroundChilds[i].theme = CurrentTheme1;
			}
		}
	}
}
