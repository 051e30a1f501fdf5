using UnityEngine;

public class UIButtonForUpgradeOption : UIButton
{

    public Transform pointer;

    public int characterType;
    public int propertyType;
    public int price;
    public int number;

    /// <summary>
    /// Set after one tutorial upgrade so this button cannot take the tutorial step again.
    /// </summary>
    bool isTutorialUpgradeDone = false;

    public Animation levelAnimation;
    public Animation auraAnimation;


    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI)
        {
            if (press)
            {
                // In the tutorial, only the button whose number equals upgradePointerCount works,
                // and only once.
                if (Tutorial.Instance.isPlay && Tutorial.Instance.isFirstUpgradeInfoClosed && !Tutorial.Instance.isFirstAllUpgraded && !isTutorialUpgradeDone && number == Tutorial.Instance.upgradePointerCount)
                {
                    price = GetPrice(characterType, propertyType);
                    if (GameManager.gold >= price)
                    {
                        auraAnimation.Stop();
                        levelAnimation.Stop();
                        levelAnimation.Play();
                        auraAnimation.Play();
                        AudioManager.Instance.PlaySFX(AudioManager.SFXType.ActiveUpgrade);

                        transform.localScale = new Vector3(0.9f, 0.9f, 1);

                        IngameUIManager.Instance.UpgradeProperty(characterType, propertyType);

                        // In the tutorial, gold is taken without calling SetCoin, so the shown
                        // amount is not updated here.
                        GameManager.gold -= price;


                        Tutorial.Instance.upgradeCount++;
                        // Pointers move forward until the count reaches 6. An even count blocks
                        // stamina and moves to the next character; an odd count blocks power on
                        // the same one.
                        if (Tutorial.Instance.upgradePointerCount < 6)
                        {
                            Tutorial.Instance.upgradePointerCount++;
                            Tutorial.Instance.ShowUpgradePointers();


                            if (Tutorial.Instance.upgradePointerCount % 2 == 0)
                            {
                                IngameUIManager.Instance.upgradeContents[Tutorial.Instance.buttonCount].staminaDisableBlock.gameObject.SetActive(true);
                                Tutorial.Instance.buttonCount++;
                            }
                            else
                            {
                                IngameUIManager.Instance.upgradeContents[Tutorial.Instance.buttonCount].powerDisableBlock.gameObject.SetActive(true);
                            }

                        }
                        pointer.gameObject.SetActive(false);
                        isTutorialUpgradeDone = true;
                        IngameUIManager.Instance.SetQuickButton();
                    }
                }
                // Checked after the tutorial branch; outside the tutorial any button can upgrade
                // as often as gold allows.
                if (!Tutorial.Instance.isPlay)
                {
                    price = GetPrice(characterType, propertyType);
                    if (GameManager.gold >= price)
                    {
                        auraAnimation.Stop();
                        levelAnimation.Stop();
                        levelAnimation.Play();
                        auraAnimation.Play();
                        AudioManager.Instance.PlaySFX(AudioManager.SFXType.ActiveUpgrade);

                        transform.localScale = new Vector3(0.9f, 0.9f, 1);

                        IngameUIManager.Instance.UpgradeProperty(characterType, propertyType);

                        GameManager.gold -= price;
                        IngameUIManager.Instance.SetCoin(GameManager.gold);
                        IngameUIManager.Instance.checkUpgradeCoin();
                        IngameUIManager.Instance.checkAvilAlter();
                        IngameUIManager.Instance.EnableQuickButton();
                        IngameUIManager.Instance.SetQuickButton();
                    }
                }
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }



    /// <summary>
    /// The price is 5 × level^2.5 of the property, truncated. Example: level 4 costs 5 × 32 = 160.
    /// It indexes with the characterType field, not charType; any other propType gives 0.
    /// </summary>
    public int GetPrice(int charType, int propType)
    {
        int result = 0;
        switch (propType)
        {
            case (0):
                result = (int)(Mathf.Pow(CharacterManager.Instance.characters[characterType].info.power, 2.5f) * 5);

                break;
            case (1):
                result = (int)(Mathf.Pow(CharacterManager.Instance.characters[characterType].info.stamina, 2.5f) * 5);



                break;
        }
        return result;

    }

}
