/*
 * Buys the double-coin item and shows it as owned. While isEnabled is false, a press starts the
 * doublecoin purchase. DoubleCoin, reachable through the static Instance set in Awake, marks the
 * item owned, shows the mask and saves.
 */
using UnityEngine;


public class UIButtonForDoubleCoin : UIButton
{
    public static UIButtonForDoubleCoin Instance;

    public GameObject mask;
    public bool isEnabled = false;

    void Awake()
    {
        Instance = this;
    }

    public override void OnPress(bool press, Vector2 startPos)
    {
        // While a payment is pending, every press is dropped before base handling, so a second
        // purchase is not started.
        if (PaymentManager.pending)
        {
            return;
        }

        base.OnPress(press, startPos);

        if (!isEnabled)
        {
            if (press)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                transform.localScale = new Vector3(0.9f, 0.9f, 1);
                PaymentManager.purchase(PaymentManager.ItemId.doublecoin);
            }

            else
            {
                transform.localScale = Vector3.one;
            }
        }

        else
        {
            // Once the item is owned, presses only keep the scale at normal.
            transform.localScale = Vector3.one;
        }
    }

    public void DoubleCoin()
    {
        isEnabled = true;
        mask.SetActive(true);
        GameManager.Instance.SaveData();
    }
}
