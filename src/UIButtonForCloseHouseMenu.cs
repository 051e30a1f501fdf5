/*
 * In the UI play type, closes the house menu on press and shrinks the button to 90%; release
 * restores full scale.
 */
using UnityEngine;

public class UIButtonForCloseHouseMenu : UIButton
{
		public override void OnPress (bool press, Vector2 startPos)
		{
			base.OnPress (press, startPos);
			if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI) {
				// During the tutorial, neither press nor release does anything until the first
				// floor is built.
				if (!Tutorial.Instance.isPlay || Tutorial.Instance.isFirstBuiltFloor) {
					if (press) {
						AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true); 
						transform.localScale = new Vector3(0.9f,0.9f,1f);
						IngameUIManager.Instance.CloseHouseMenu (false, false);
					} else {
						transform.localScale = Vector3.one;
					}
				}
			}
		}
}
