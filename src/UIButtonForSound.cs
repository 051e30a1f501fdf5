using UnityEngine;

public class UIButtonForSound : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        // Locked while the language picker is open, release included.
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI && !IngameUIManager.Instance.isLanguageSetter)
        {
            if (press)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                SettingsManager.Instance.SetSound();
                transform.localScale = new Vector3(0.9f, 0.9f, 1);
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }

    }

}
