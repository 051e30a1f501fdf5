/*
 * Sets the game language from this button's id, saves it in PlayerPrefs under "Language" and tells
 * every localized label to refresh. It works in the UI and Main play types.
 */
using UnityEngine;

public class UIButtonForLanageChange : UIButton
{
    /// <summary>
    /// Ids 0 to 8 map to nine languages, and any other value falls back to English.
    /// </summary>
    public int id;

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI || GameManager.Instance.currentPlayType == GameManager.PlayType.Main)
        {
            if (press)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);

                // This button rests at scale 2 and presses to 1.8, and release also sets z to 0.
                transform.localScale = new Vector3(1.8f, 1.8f, 1);

                switch (id)
                {
                    case 0: SettingsManager.LanguageType = I18NLanguage.English; break;
                    case 1: SettingsManager.LanguageType = I18NLanguage.Korean; break;
                    case 2: SettingsManager.LanguageType = I18NLanguage.German; break;
                    case 3: SettingsManager.LanguageType = I18NLanguage.Russian; break;
                    case 4: SettingsManager.LanguageType = I18NLanguage.Turkish; break;
                    case 5: SettingsManager.LanguageType = I18NLanguage.Portuguese; break;
                    case 6: SettingsManager.LanguageType = I18NLanguage.Spanish; break;
                    case 7: SettingsManager.LanguageType = I18NLanguage.Chinese_Simplified; break;
                    case 8: SettingsManager.LanguageType = I18NLanguage.Chinese_Traditional; break;
                    default: SettingsManager.LanguageType = I18NLanguage.English; break;
                }

                // Stores the enum's integer value, so reordering I18NLanguage would change what
                // saved values mean.
                PlayerPrefs.SetInt("Language",(int)SettingsManager.LanguageType);
                // Makes the labels re-read their text in the new language right away.
                UII18NLabel.NotifyAll();

            }

            else
            {
                transform.localScale = new Vector3(2, 2, 0);
            }
        }
    }
}
