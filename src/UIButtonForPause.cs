using UnityEngine;

public class UIButtonForPause : UIButton
{

    public Sprite pauseBtn;
    public Sprite playBtn;
    public GameObject pauseScreen;


    /// <summary>
    /// Works only while digging. Each press flips the pause state, and the sprite shows the action
    /// the next press will take.
    /// </summary>
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.Dig)
        {
            if (press)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                if (!GameManager.Instance.isPaused)
                {
                    GetComponent<SpriteRenderer>().sprite = playBtn;

                    // Pause() is called in both branches, so it toggles; the sprite and the screen
                    // must be switched to match it.
                    GameManager.Instance.Pause();
                    pauseScreen.SetActive(true);
                }
                else
                {
                    GetComponent<SpriteRenderer>().sprite = pauseBtn;
                    GameManager.Instance.Pause();
                    pauseScreen.SetActive(false);
                }
                transform.localScale = new Vector3(0.9f, 0.9f, 1);
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }

    }


}
