/*
 * Follows the same flow as the ad close button, but shows an interstitial through GameManager
 * before returning to Home and logs the ad as watched.
 */
using UnityEngine;

public class UIButtonForAdWatch : UIButton {

	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		
		if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI) {
			if (press) {
				IngameUIManager.Instance.adUI.animation.Play ("AdUIClose");
				GameManager.Instance.ShowInterstitial();
				AnalyzeManager.retention (AnalyzeManager.CategoryType.Advertisement, AnalyzeManager.ActionType.WatchGameEndAd);
				GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
				IngameUIManager.Instance.blackScreen.SetActive(false);
			}
		}
	}
}
