/*
 * On press in the UI play type, plays a click and calls CloseBook, the same as the book close
 * button.
 */
using UnityEngine;

public class UIButtonForClosePetDialog : UIButton {
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if (press&&GameManager.Instance.currentPlayType == GameManager.PlayType.UI) {
			AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true);
			IngameUIManager.Instance.CloseBook ();
		}
	}
}
