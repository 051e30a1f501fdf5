using UnityEngine;

public class UIButtonForPurchase : UIButton
{
    /// <summary>
    /// Cast to PaymentManager.ItemId, so it must match one of that enum's values.
    /// </summary>
    public int Index;
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        // Nothing happens outside the UI state, release included, so the pressed scale only resets
        // while still in UI.
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI)
        {
            if (press)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                transform.localScale = new Vector3(0.9f, 0.9f, 1);
                PaymentManager.purchase((PaymentManager.ItemId)Index);
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }

}
