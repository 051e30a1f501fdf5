using UnityEngine;

public class UIButtonForUpgradeChangeSpeed : UIButton
{
    public Animation levelAnimation;
    public Animation auraAnimation;
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI)
        {
            if (press)
            {
               
                // The price is 5 crystals per 0.5 step above 3.5. Example: 4.5 costs 10 and 3.5
                // costs 0.
                int price = (int)(((CharacterManager.Instance.changeSpeed - 3.5f) / 0.5f) * 5);
                if (GameManager.crystal >= price)
                {
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ActiveUpgrade);
                    transform.localScale = new Vector3(0.9f, 0.9f, 1);
                    // The upgrade is applied before the crystals are taken, and the price was
                    // computed from the speed before the upgrade.
                    IngameUIManager.Instance.UpgradeChangeSpeed();

                    auraAnimation.Stop();
                    levelAnimation.Stop();
                    levelAnimation.Play();
                    auraAnimation.Play();
                    GameManager.crystal -= price;

                    IngameUIManager.Instance.SetCrystal(GameManager.crystal);
                }
                // Runs even when the purchase fails, so the button states stay correct.
                IngameUIManager.Instance.checkUpgradeCrystal();
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }
}
