/*
 * In the UI play type only, a press closes the end-of-game ad panel, logs that the ad was closed,
 * returns to Home and hides the black overlay.
 */
using UnityEngine;

public class UIButtonForAdClose : UIButton {

	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);

		if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI) {
			if (press) {
				IngameUIManager.Instance.adUI.animation.Play ("AdUIClose");
				AnalyzeManager.retention (AnalyzeManager.CategoryType.Advertisement, AnalyzeManager.ActionType.CloseGameEndAd);
				GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
				IngameUIManager.Instance.blackScreen.SetActive(false);
			}
		}
	}
}
