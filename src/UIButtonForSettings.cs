using UnityEngine;

public class UIButtonForSettings : UIButton {
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (!Tutorial.Instance.isPlay || !Tutorial.Instance.isButtonLock)
        {
            if (press)
            {
                // Like the save button, this works from Main as well as Home.
                if (GameManager.Instance.currentPlayType == GameManager.PlayType.Home || GameManager.Instance.currentPlayType == GameManager.PlayType.Main)
                {
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                    IngameUIManager.Instance.OpenSettings();
                    // Marks settings as the open menu after opening it.
                    IngameUIManager.Instance.isSetting = true;
                    transform.localScale = new Vector3(0.9f, 0.9f, 1);
                }
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }

    }

}
