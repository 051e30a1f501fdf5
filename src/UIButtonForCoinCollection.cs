/*
 * Pays out the coins banked in GameManager.savingCoin and offers a rewarded Unity Ads video to pay
 * them a second time. The collect button only reacts once savingCoin reaches saveCoinLimit. It
 * then calls collectCoins(false), which stores the amount in prevSavingCoin, adds it to gold,
 * empties the box, saves and opens the double-coin screen. On that screen the double button plays
 * the "bonusCoin" ad, and only a finished view calls collectCoins(true), which adds prevSavingCoin
 * to gold again. The two buttons are separate instances and share the amount through the static
 * field.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class UIButtonForCoinCollection : UIButton
{

    /// <summary>
    /// Set per instance in the scene: false for the collect button, true for the button on the
    /// double-coin screen.
    /// </summary>
    public bool isDoubleCoinButton = false;
    /// <summary>
    /// Static and shared by every instance. Only a non-double collect writes it, and the doubled
    /// payout reads it.
    /// </summary>
    public static int prevSavingCoin = 0;

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        // Both buttons react to presses only in the UI play type. The release branch below still
        // resets the scale in any play type.
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI)
        {
            if (isDoubleCoinButton == false)
            {
                // Below the limit the collect button ignores presses, so the box only pays out
                // once it is full.
                if (GameManager.savingCoin >= GameManager.saveCoinLimit)
                {
                    if (press == true)
                    {
                        AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCoin);
                        transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                        collectCoins(false);
                        IngameUIManager.Instance.setCollectButton();
                    }
                }
            }

            else
            {

                if (press == true)
                {
                    // When no ad is ready, or it is skipped, the double screen closes: the single
                    // payout was banked by the first collect.
                    if (Advertisement.IsReady("bonusCoin"))
                    {
                        Advertisement.Show("bonusCoin", new ShowOptions()
                        {

                            resultCallback = (result) =>
                            {
                                if (result == ShowResult.Finished)
                                {
                                    // Doubled payout is prevSavingCoin, since savingCoin was
                                    // already zeroed by the first collect.
                                    collectCoins(true);
                                    AnalyzeManager.retention(AnalyzeManager.CategoryType.Advertisement, AnalyzeManager.ActionType.WatchGameEndAd);
                                   
                                }
                                else if (result == ShowResult.Skipped)
                                {
                                    EditorDebug.Log("Excess Ads Count!");
                                    IngameUIManager.Instance.CloseDoubleCoinUI();
                                }
                            }
                        });


                    }

                    else
                    {
                        EditorDebug.Log("Ads Error!");
                        IngameUIManager.Instance.CloseDoubleCoinUI();
                    }
                   



                    
                }

               
                           
            }

        }

      
            // Runs for both buttons in every play type, so a pressed button returns to normal size
            // when released.
            if (!press)
            {
                transform.localScale = Vector3.one;
            }
        
    }




    void collectCoins(bool isDouble)
    {
        if (isDouble == false)
            prevSavingCoin = GameManager.savingCoin;
        // Counts every payout, including the doubled one.
        GameManager.collectTotalCount++;
        // On the double path savingCoin is already zero: the first collect's amount is paid again.
        GameManager.gold += isDouble ? prevSavingCoin : GameManager.savingCoin;
        GameManager.savingCoin = 0;
        UIStageBonus.registNotification();
        UIDisplaySavingCoin.Instance.fullMessageInBox.SetActive(false);
        UIDisplaySavingCoin.Instance.fullmessageObject.SetActive(false);
        UIDisplaySavingCoin.Instance.fullCoinAnim.Play("BonusBoxStop");
        UIDisplaySavingCoin.Instance.fullParticle.Stop();
        UIDisplaySavingCoin.Instance.SetCoin(GameManager.savingCoin);
        IngameUIManager.Instance.SetCoin(GameManager.gold);
        IngameUIManager.Instance.checkUpgradeCoin();
        IngameUIManager.Instance.checkAvilAlter();
        IngameUIManager.Instance.EnableQuickButton();
        // The save comes after both gold and savingCoin have changed, so it holds the new gold and
        // the emptied box together.
        GameManager.Instance.SaveData();
        if (isDouble == false)
        {
            StartCoroutine(coinEffect(25));
            IngameUIManager.Instance.CloseSavingCoinPage();

            // Example: collecting 40 coins shows 80 on the double screen, which is 40 from this
            // collect plus another 40 if the ad is finished.
            UIDoubleCoinChance.instance.initDoubleCoinUI(prevSavingCoin * 2);
            IngameUIManager.Instance.OpenDoubleCoinUI();
        }

        else
        {
            StartCoroutine(coinEffect(35));
            IngameUIManager.Instance.CloseDoubleCoinUI();
        }
    }

    /// <summary>
    /// Spawns count pooled gold effects at small random offsets, one every 0.02 s. A count of 25
    /// takes about half a second and 35 about 0.7 s.
    /// </summary>
    IEnumerator coinEffect(int count)
    {
        for (int i = 0; i < count; i++)
        {
            var go = ObjectPool.Spawn("@GoldEffect",
                new Vector2(Random.Range(-0.15f, 0.15f), Random.Range(-0.2f, 0.2f)));
            go.GetComponent<GoldEffect>().setGoldEffect();
            yield return new WaitForSeconds(0.02f);
        }
    }
}
