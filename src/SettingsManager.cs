/*
 * Picks the language on first run and toggles sound and music, saving both in PlayerPrefs. For
 * "Sound" and "Music", the value 1 means off and 0 means on. GetSoundMusic loads those values,
 * applies them to AudioManager and updates the on/off labels and masks. It must run before
 * SetSound or SetMusic, because they flip the cached indexes it fills. Opening and closing the
 * credits also sets IngameUIManager's isCredit flag and black screen.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
	private static SettingsManager m_Instance;
	
	public static SettingsManager Instance
	{
		get { return m_Instance; }
	}
	
	public static I18NLanguage LanguageType = I18NLanguage.Korean;

	public TextMesh settingsTitle;

	public TextMesh soundOnText;
	public TextMesh soundOffText;

	public TextMesh musicOnText;
	public TextMesh musicOffText;

	public GameObject soundMask;
	public GameObject musicMask;

	public GameObject creditObject;

	private int soundIdx;
	private int musicIdx;

	private bool isCreditOpen = false;

	private void Awake()
	{
		m_Instance = this;
		
		// First run is detected by the absence of a saved "gamedata" string. Later changes to the
		// system language do not replace a language already stored.
		if (PlayerPrefs.GetString("gamedata", string.Empty) == string.Empty)
		{
			switch (Application.systemLanguage)
			{
			case SystemLanguage.Korean:
				PlayerPrefs.SetInt("Language", (int)I18NLanguage.Korean);
				break;

			case SystemLanguage.German:
				PlayerPrefs.SetInt("Language", (int)I18NLanguage.German);
				break;
				
			case SystemLanguage.Russian:
				PlayerPrefs.SetInt("Language", (int)I18NLanguage.Russian);
				break;
				
			case SystemLanguage.Turkish:
				PlayerPrefs.SetInt("Language", (int)I18NLanguage.Turkish);
				break;
				
			case SystemLanguage.Portuguese:
				PlayerPrefs.SetInt("Language", (int)I18NLanguage.Portuguese);
				break;
				
			case SystemLanguage.Chinese:
				PlayerPrefs.SetInt("Language", (int)I18NLanguage.Chinese_Simplified);
				break;

			// Any system language not listed above falls back to English.
			default:
				PlayerPrefs.SetInt("Language", (int)I18NLanguage.English);
				break;
			}
		}

		// The stored number is the I18NLanguage value written above, cast back.
		LanguageType = (I18NLanguage)PlayerPrefs.GetInt("Language", (int)I18NLanguage.Korean);
	}

	public void GetSoundMusic()
	{
		soundIdx = PlayerPrefs.GetInt("Sound", 0);
		musicIdx = PlayerPrefs.GetInt("Music", 0);

		// The first Mute argument is false for sound and true for music, matching the branches
		// below.
		if( soundIdx == 1 )
		{
			AudioManager.Instance.Mute(false, false);

			soundOnText.renderer.enabled = false;
			soundOffText.renderer.enabled = true;
			soundMask.gameObject.SetActive(true);
		}
		else
		{
			AudioManager.Instance.Play(false);
			// Both the sound-on and music-on branches re-set the in-game BGM object with the same
			// arguments.
			AudioManager.Instance.ingameBgmObject.Set(AudioManager.Instance.ingameBgm, true, 0.8f, 1f, false).SetPriority(0);
			
			soundOnText.renderer.enabled = true;
			soundOffText.renderer.enabled = false;
			soundMask.gameObject.SetActive(false);
		}

		if( musicIdx == 1 )
		{
			AudioManager.Instance.Mute(true, false);

			musicOnText.renderer.enabled = false;
			musicOffText.renderer.enabled = true;
			musicMask.gameObject.SetActive(true);
		}
		else
		{
			// Any stored value other than 1 is normalised to 0 so the toggle in SetMusic stays
			// two-valued.
			musicIdx = 0;
			AudioManager.Instance.Play(true);
			AudioManager.Instance.ingameBgmObject.Set(AudioManager.Instance.ingameBgm, true, 0.8f, 1f, false).SetPriority(0);

			musicOffText.renderer.enabled = false;
			musicOnText.renderer.enabled = true;
			musicMask.gameObject.SetActive(false);
		}
	}

	public void SetSound()
	{
		// A value of 0 (on) becomes 1 (off) and mutes the sound. The new value is saved after
		// either branch.
		if (soundIdx == 0)
		{
			soundIdx = 1;

			AudioManager.Instance.Mute(false, false);

			soundOnText.renderer.enabled = false;
			soundOffText.renderer.enabled = true;
			soundMask.gameObject.SetActive(true);
		}
		else
		{
			soundIdx = 0;

			AudioManager.Instance.Play(false);

			soundOnText.renderer.enabled = true;
			soundOffText.renderer.enabled = false;
			soundMask.gameObject.SetActive(false);
		}

		PlayerPrefs.SetInt("Sound", soundIdx);
	}

	public void SetMusic()
	{
		if (musicIdx == 0)
		{
			musicIdx = 1;

			// Turning music off both mutes and stops it. Turning it on unmutes and plays again.
			AudioManager.Instance.Mute(true, false);
			AudioManager.Instance.Stop();

			musicOnText.renderer.enabled = false;
			musicOffText.renderer.enabled = true;
			musicMask.gameObject.SetActive(true);
		}
		else
		{
			musicIdx = 0;

			AudioManager.Instance.Mute(true, true);
			AudioManager.Instance.Play(true);

			musicOffText.renderer.enabled = false;
			musicOnText.renderer.enabled = true;
			musicMask.gameObject.SetActive(false);
		}

		PlayerPrefs.SetInt("Music", musicIdx);
	}

	public void OpenCredit()
	{
		// The credit flag, the animation and the black screen must change together. CloseCredit
		// undoes each of them.
		IngameUIManager.Instance.isCredit = true;
		creditObject.animation.Play("OpenCredit");
		IngameUIManager.Instance.blackScreen2 .SetActive(true);
		isCreditOpen = true;
	}
	
	public void CloseCredit()
	{
		IngameUIManager.Instance.isCredit = false;
		creditObject.animation.Play("CloseCredit");
		IngameUIManager.Instance.blackScreen2.SetActive(false);
		isCreditOpen = false;
	}
}
