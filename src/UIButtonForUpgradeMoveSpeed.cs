using UnityEngine;

public class UIButtonForUpgradeMoveSpeed : UIButton {
    public Animation levelAnimation;
    public Animation auraAnimation;
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI)
        {
            if (press)
            {

                // The price is 5 crystals per point above 29. Example: speed 31 costs 10.
                int price = (CharacterManager.Instance.moveSpeed - 29) * 5;
                if (GameManager.crystal >= price)
                {
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ActiveUpgrade);
                    transform.localScale = new Vector3(0.9f, 0.9f, 1);
                    // The upgrade is applied before the crystals are taken, using the price
                    // computed before it.
                    IngameUIManager.Instance.UpgradeMoveSpeed();
                    GameManager.crystal -= price;
                    IngameUIManager.Instance.SetCrystal(GameManager.crystal);
                    auraAnimation.Stop();
                    levelAnimation.Stop();
                    levelAnimation.Play();
                    auraAnimation.Play();
                }
                // Runs whether or not the purchase went through.
                IngameUIManager.Instance.checkUpgradeCrystal();
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }
}
