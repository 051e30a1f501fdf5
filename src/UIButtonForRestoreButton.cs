using UnityEngine;

public class UIButtonForRestoreButton : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (press)
        {
            // Restore runs only from the UI state; the release resets the scale whatever the
            // state.
            if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI)
            {
                PaymentManager.Restore();
                transform.localScale = new Vector3(0.8f, 0.8f, 0);
            }
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

}
