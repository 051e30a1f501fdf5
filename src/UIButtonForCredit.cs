/*
 * Opens the credits through SettingsManager on press and shrinks the button until release. It is
 * ignored outside the UI play type or while the language setter is open.
 */
using UnityEngine;

public class UIButtonForCredit : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        // The release branch sits inside the same check, so the scale is only restored while the
        // condition still holds.
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI && !IngameUIManager.Instance.isLanguageSetter)
        {
            if (press)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                SettingsManager.Instance.OpenCredit();
                transform.localScale = new Vector3(0.9f, 0.9f, 1);
            }

            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }
}
