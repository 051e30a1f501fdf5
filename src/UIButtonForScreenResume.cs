using UnityEngine;

public class UIButtonForScreenResume : UIButton
{
    public GameObject pauseScreen;
    public SpriteRenderer buttonForPause;
    public Sprite pauseBtn;
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.Dig)
        {
            if (press)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                // Pause() toggles, so this resumes the run while it is paused, matching the pause
                // button's second press.
                GameManager.Instance.Pause();
                pauseScreen.SetActive(false);
                buttonForPause.sprite = pauseBtn;
            }
        }

    }


}
