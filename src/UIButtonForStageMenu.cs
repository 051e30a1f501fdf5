using UnityEngine;

public class UIButtonForStageMenu : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (press)
        {
            // Runs only on the home screen, outside a tutorial button lock.
            if (!Tutorial.Instance.isPlay || !Tutorial.Instance.isButtonLock)
            {
                if (GameManager.Instance.currentPlayType == GameManager.PlayType.Home)
                {
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                    transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                    IngameUIManager.Instance.OpenStage();
                    IngameUIManager.Instance.isStageMenu = true;
                }
            }
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

}
