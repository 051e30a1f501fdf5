/*
 * On press in the UI play type, closes the purchase window and shrinks the button to 90%. Release
 * restores full scale in any play type.
 */
using UnityEngine;

public class UIButtonForClosePurchase : UIButton
{
		public override void OnPress (bool press, Vector2 startPos)
		{
			base.OnPress (press, startPos);
			if (press) {
				if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI) {
					AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true); 
					IngameUIManager.Instance.ClosePurchaseWindow ();
					transform.localScale = new Vector3(0.9f,0.9f,1f);
				}
			} else {
				transform.localScale = Vector3.one;
			}
		}
}
