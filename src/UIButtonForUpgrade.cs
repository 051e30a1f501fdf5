using UnityEngine;

public class UIButtonForUpgrade : UIButton {
    public GameObject closeButton;
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.Home)
        {
            if (press)
            {
                // In the tutorial, the first open shows the upgrade info before the menu opens.
                if (Tutorial.Instance.isPlay && !Tutorial.Instance.isFirstUpgradeMenuOpened && !Tutorial.Instance.isUpgradeLock)
                {
                    Tutorial.Instance.OpenUpgradeInfo();
                }

                if (!Tutorial.Instance.isPlay || (!Tutorial.Instance.isUpgradeLock && !Tutorial.Instance.isFirstAllUpgraded))
                {
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.UpgradeOpenButton);
                    IngameUIManager.Instance.OpenUpgrade();
                    // The close button and the isUpgrade flag appear only outside the tutorial, so
                    // in the tutorial the menu can only be left the way the tutorial allows.
                    if (!Tutorial.Instance.isPlay)
                    {
                        closeButton.SetActive(true);
                        IngameUIManager.Instance.isUpgrade = true;
                    }
                }
            }
        }
    }
}
