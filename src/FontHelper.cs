/*
 * Picks a font from six assigned fonts, based on the current language and a set of style flags.
 * The fonts live on one shared component. Awake registers a scene instance as that component. If
 * none is registered yet, Instance takes it from the GameObject loaded from a resource named
 * FontHelper. OnDestroy clears the reference, so the next access loads the resource again.
 */
using UnityEngine;

public class FontHelper : MonoBehaviour
{
	private static FontHelper m_instance;	
	
	public Font fontKoreanTitle;	
	public Font fontKoreanSmall;
	public Font fontKoreanSmallBold;
	
	public Font fontEnglishTitle;	
	public Font fontEnglishSmall;
	public Font fontEnglishSmallBold;	

	void OnDestroy ()
	{
		m_instance = null;
	}
	
	public static FontHelper Instance
	{
		get
		{
			// If the resource is missing, the cast yields null and the GetComponent call throws a
			// NullReferenceException.
			if (m_instance == null)
			{
				m_instance = (Resources.Load("FontHelper") as GameObject).GetComponent<FontHelper>();
			}
			
			return m_instance;
		}
	}
	
	void Awake ()
	{
	    // A scene instance replaces whatever Instance had loaded before.
	    m_instance = this;
	}
	
	/// <summary>
	/// Returns null when no flag in fontType is set. Callers must handle a null font.
	/// </summary>
	public static Font Get (FontType fontType)
	{
		Font font = null;
		
		switch (SettingsManager.LanguageType)
		{
		case I18NLanguage.Korean :
			// Title is checked before small and smallBold, so with title and small both set the
			// title font is returned.
			if (fontType.title)
			{
				font = Instance.fontKoreanTitle;					
			}
			else if (fontType.small)
			{
				font = Instance.fontKoreanSmall;				
			}
			else if (fontType.smallBold)
			{
				font = Instance.fontKoreanSmallBold;
			}
			break;
		case I18NLanguage.English :
			if (fontType.title)
			{
				font = Instance.fontEnglishTitle;					
			}
			else if (fontType.small)
			{
				font = Instance.fontEnglishSmall;				
			}
			else if (fontType.smallBold)
			{
				font = Instance.fontEnglishSmallBold;
			}
			break;
		// Any language other than Korean or English falls back to the Korean fonts.
		default :
			if (fontType.title)
			{
				font = Instance.fontKoreanTitle;					
			}
			else if (fontType.small)
			{
				font = Instance.fontKoreanSmall;				
			}
			else if (fontType.smallBold)
			{
				font = Instance.fontKoreanSmallBold;
			}
			break;
		}
								
		return font;
	}
}
