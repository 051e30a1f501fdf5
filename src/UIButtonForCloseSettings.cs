/*
 * On press in the UI play type, closes settings and clears the settings flag, but not while the
 * language setter is open.
 */
using UnityEngine;

public class UIButtonForCloseSettings : UIButton
{
		public override void OnPress (bool press, Vector2 startPos)
		{
			base.OnPress (press, startPos);

			if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI && !IngameUIManager.Instance.isLanguageSetter&&press) {
				AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true); 
				IngameUIManager.Instance.CloseSettings ();
				IngameUIManager.Instance.isSetting = false;
			}
		}
}
