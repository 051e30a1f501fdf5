using UnityEngine;

public class UIButtonForSaveCoinUpgrade : UIButton
{

    /// <summary>
    /// The price starts at 1 crystal and rises by 1 every 9 levels. Example: levels 0–8 cost 1,
    /// 9–17 cost 2, and level 69 costs 8.
    /// </summary>
    public static int getcrystalPrice()
    {
        int price = 1;
        int levelsInStep = 0;
        for (int j = 0; j < GameManager.saveCoinLevel; j++)
        {
            levelsInStep++;
            if (levelsInStep == 9)
            {
                levelsInStep = 0;
                price++;
            }
        }
        return price;

    }
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI)
        {
            // The checks run on both press and release, but the purchase only happens on press,
            // inside.
            if (GameManager.crystal >= getcrystalPrice())
            {
                // 70 is the level cap; at the cap, presses are ignored.
                if (GameManager.saveCoinLevel < 70)
                {
                    if (press)
                    {
                        AudioManager.Instance.PlaySFX(AudioManager.SFXType.ActiveUpgrade);
                        transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                        // The price is read again before the level rises, so it is charged at the
                        // current level.
                        GameManager.crystal -= getcrystalPrice();

                        IngameUIManager.Instance.SetCrystal(GameManager.crystal);
                        GameManager.saveCoinLevel++;

                        // Raising the level clears the box's full state (messages, animation,
                        // particles) and shows the coin total again.
                        UIDisplaySavingCoin.Instance.fullMessageInBox.SetActive(false);
                        UIDisplaySavingCoin.Instance.fullmessageObject.SetActive(false);
                        UIDisplaySavingCoin.Instance.fullCoinAnim.Play("BonusBoxStop");
                        UIDisplaySavingCoin.Instance.fullParticle.Stop();
                        UIDisplaySavingCoin.Instance.SetCoin(GameManager.savingCoin);



                        GameManager.Instance.SaveData();
                        IngameUIManager.Instance.setCollectButton();

                        

                        // Notifications are registered again after the save, using the new level.
                        UIStageBonus.registNotification();
                    }
                }
            }
        }
        if (!press)
        {
            transform.localScale = Vector3.one;
        }
    }

}
