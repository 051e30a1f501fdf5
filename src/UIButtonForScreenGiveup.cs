using UnityEngine;

public class UIButtonForScreenGiveup : UIButton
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
                // Leaving goes through the paused state: Pause() toggles it back to running, then
                // every stamina drops to zero, which ends the run.
                GameManager.Instance.Pause();
                pauseScreen.SetActive(false);
                buttonForPause.sprite = pauseBtn;
                // Assumes characters holds at least 3 entries.
                for (int i = 0; i < 3; i++)
                {
                    CharacterManager.Instance.characters[i].info.currentStamina = 0.0f;
                }
            }
        }

    }


}
