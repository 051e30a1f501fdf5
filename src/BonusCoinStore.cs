/*
 * A button that, outside the tutorial and only on the home screen, shrinks to 90% while pressed
 * and opens the saving-coin page. goldEffect is switched on in Awake only on devices not flagged
 * as low-end.
 */
using UnityEngine;

public class BonusCoinStore : UIButton {
    private Transform cachedTransform;

    public GameObject goldEffect;

	void Awake () {
        cachedTransform = transform;

        if (GameManager.Instance.isLowEndDevice == false)
        {
            goldEffect.SetActive(true);
        }
    }

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        if (Tutorial.Instance.isPlay == false)
        {
            if (GameManager.Instance.currentPlayType == GameManager.PlayType.Home && press == true)
            {
                cachedTransform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                IngameUIManager.Instance.OpenSavingCoinPage();
            }

            // Scale is restored on any release outside the tutorial, even when the press itself
            // did not shrink the button.
            if (press == false)
            {
                cachedTransform.localScale = Vector3.one;
            }
        }
    }
}
