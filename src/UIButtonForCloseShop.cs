/*
 * On press in the UI play type, plays a click, closes the shop and clears the shop flag.
 */
using UnityEngine;

public class UIButtonForCloseShop : UIButton
{
		public override void OnPress (bool press, Vector2 startPos)
		{
				base.OnPress (press, startPos);
				if (press) {
					if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI) {
						AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true);
						IngameUIManager.Instance.CloseShop ();
						IngameUIManager.Instance.isShop = false;
					}
				}
		}
}
