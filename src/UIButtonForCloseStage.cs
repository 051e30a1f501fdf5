/*
 * On press in the UI play type, closes the stage menu, clears its flag and shrinks to 90%; release
 * restores scale only in that play type.
 */
using UnityEngine;

public class UIButtonForCloseStage : UIButton
{
		public override void OnPress (bool press, Vector2 startPos)
		{
			base.OnPress (press, startPos);
			if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI) {
				if (press) {
					AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true);
					transform.localScale = new Vector3(0.9f,0.9f,1f);
					IngameUIManager.Instance.CloseStage ();
					IngameUIManager.Instance.isStageMenu = false;
				}else {
					transform.localScale = Vector3.one;
				}
			}
		}
}
