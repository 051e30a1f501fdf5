/*
 * On press, plays a click and closes the tutorial's bonus info, with no play-type check.
 */
using UnityEngine;

public class UIButtonForCloseBonusInfo : UIButton {

	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);

		if (press) {
			AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true);
			Tutorial.Instance.CloseBonusInfo();
		}
	}
}
