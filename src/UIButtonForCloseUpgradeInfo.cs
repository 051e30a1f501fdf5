/*
 * On press, plays a click and hides the upgrade info panel. It then shows the tutorial's upgrade
 * pointers and calls its Block, with no play-type check.
 */
using UnityEngine;

public class UIButtonForCloseUpgradeInfo : UIButton
{
	public Transform upgradeInfo;
	
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);

		if (press) {
			AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick,true);
			upgradeInfo.gameObject.SetActive(false);
			Tutorial.Instance.ShowUpgradePointers();
			Tutorial.Instance.Block();
		}
	}
}
