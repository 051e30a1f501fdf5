using UnityEngine;

public class UIButtonForQuickUpgrade : UIButton {

	
    public Animation auraAnimation;
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (press)
        {
            if (!Tutorial.Instance.isPlay || !Tutorial.Instance.isButtonLock)
            {
                // Runs only on the home screen, and only when the quick upgrade is neither locked
                // nor disabled.
                if (!IngameUIManager.Instance.isQuickButtonLock && GameManager.Instance.currentPlayType == GameManager.PlayType.Home && !IngameUIManager.Instance.isQuickDisabled)
                {
                    // Stop before Play restarts the aura from its first frame even if it is still
                    // playing.
                    auraAnimation.Stop();
                    auraAnimation.Play();
                    IngameUIManager.Instance.QuickUpgrade();
                    transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                }
            }
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

}
