/*
 * On press, closes the tutorial's change info. During the tutorial it also plays a click, resumes
 * the character and has it dig.
 */
using UnityEngine;

public class UIButtonForCloseInfo : UIButton {
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);

		if (press) {
			Tutorial.Instance.CloseChangeInfo ();
			if (Tutorial.Instance.isPlay) {
				AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true);
				CharacterManager.Instance.Resume ();
				CharacterManager.Instance.Dig ();
			}
		}
	}
}
