using UnityEngine;

public class UIButtonForTreasureBox : UIButton
{
    private int clickCount = 0;
    public BonusObject cachedBonusObject;

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        if (press)
        {
            AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchBox);
        }
        else
        {
            // Each release gives coins. The fourth release breaks the box, since the count is 3 by
            // then, and resets the count for reuse.
            if (clickCount > 2)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.BoxDestroy);
                clickCount = 0;
                // Random.Range(1,2) with int values always returns 1. The value is stage^5, for
                // example 1024 at stage 4, and an int cast of large stages can overflow.
                CoinManager.Instance.SetCoin(Random.Range(1,2), (int)Mathf.Pow(GameManager.stage, 5), cachedBonusObject.cachedTransform.position);
                CrystalManager.Instance.SetCrystal(cachedBonusObject.crystal, cachedBonusObject.cachedTransform.position);
                CharacterManager.Instance.breakBoxCount++;
                // Crystals are only given on the breaking release, before the box is made
                // inactive.
                cachedBonusObject.SetState(ObjectBase.ObjectState.Inactive);
            }
            else
            {
                clickCount++;
                CoinManager.Instance.SetCoin(Random.Range(1,2), (int)Mathf.Pow(GameManager.stage, 5), cachedBonusObject.cachedTransform.position);
                cachedBonusObject.Click();
            }
        }
    }
}
