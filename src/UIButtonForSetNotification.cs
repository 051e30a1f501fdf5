using UnityEngine;

public class UIButtonForSetNotification : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI || GameManager.Instance.currentPlayType == GameManager.PlayType.Main)
        {
            if (press)
            {
                // Flips the stored push setting; the button has no scale feedback.
                GameManager.Instance.setLocalPush(!GameManager.isLocalPush);
            }
        }
    }

}
