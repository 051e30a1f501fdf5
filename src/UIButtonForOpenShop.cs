using UnityEngine;

public class UIButtonForOpenShop : UIButton
{
    public GameManager.PlayType targetType;
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        // Input is ignored only when the tutorial is running and has buttons locked; outside the
        // tutorial the button always responds.
        if (!Tutorial.Instance.isPlay || !Tutorial.Instance.isButtonLock)
        {
            if (press)
            {
                // The menu opens only from the play state set in targetType, so the same component
                // can be placed on screens that use different states.
                if (GameManager.Instance.currentPlayType == targetType)
                {
                    if (targetType == GameManager.PlayType.UI)
                    {
                        IngameUIManager.Instance.CloseHouseMenu(false, true);
                        GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
                    }
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                    IngameUIManager.Instance.OpenShop();
                    // Set after OpenShop so other code can tell the shop is the open menu.
                    IngameUIManager.Instance.isShop = true;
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
