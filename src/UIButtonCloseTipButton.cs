/*
 * On press, clears the tip flag and closes the gold help info, with no play-type check.
 */
using UnityEngine;

public class UIButtonCloseTipButton : UIButton {
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if (press) {
			IngameUIManager.Instance.isTip = false;
			IngameUIManager.Instance.CloseGoldHelpInfo();
		}
	}
}
