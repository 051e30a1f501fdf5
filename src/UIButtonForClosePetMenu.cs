/*
 * On press in the UI play type, plays a click and closes the pet menu.
 */
using UnityEngine;

public class UIButtonForClosePetMenu : UIButton {
		public override void OnPress (bool press, Vector2 startPos)
		{
			base.OnPress (press, startPos);
			if (press&&GameManager.Instance.currentPlayType == GameManager.PlayType.UI) {
				AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true);
				IngameUIManager.Instance.ClosePetMenu ();
			}
		}
}
