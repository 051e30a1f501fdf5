using UnityEngine;

public class UIButtonForPet : UIButton
{
    public GameManager.PlayType targetType;
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        // Input is ignored only when the tutorial is running with buttons locked.
        if (!Tutorial.Instance.isPlay || !Tutorial.Instance.isButtonLock)
        {
            if (press)
            {
                // The pet menu opens only from the state set in targetType, which matches the shop
                // button's rule.
                if (GameManager.Instance.currentPlayType == targetType)
                {
                    if (targetType == GameManager.PlayType.UI)
                    {
                        IngameUIManager.Instance.CloseHouseMenu(false, true);
                        GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
                    }
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                    IngameUIManager.Instance.OpenPetMenu();
                    transform.localScale = new Vector3(0.9f, 0.9f, 1);
                }
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }

}
