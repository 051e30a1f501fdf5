using UnityEngine;

public class UIButtonForSetNotification : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI || (int)GameManager.Instance.currentPlayType == 0)
        {
            if (press)
            {
                // Flips the stored push setting; the button has no scale feedback.
                GameManager.Instance.setLocalPush(!GameManager.isLocalPush);
            }
        }
    }

}
