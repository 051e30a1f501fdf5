/*
 * Handles a press on a promotion entry. The Id picks which store page opens. The button then hides
 * the black overlay, plays the closing animation on the promotion page, clears the promotion flag,
 * logs the choice for analytics and returns to the home state. Reward is a separate coroutine that
 * shows a thank-you panel and a coin animation, then adds 500 gold.
 */
using UnityEngine;
using System.Collections;

public class UIBUttonForPromotionPage : UIButton{
	public GameObject thanksCalnotix;
	/// <summary>
	/// Selects the store page and the analytics action for the press; only 0, 1 and 2 are handled.
	/// </summary>
	public int Id;//0.junpy chicken sagga 1.grid heroes 2.spaceship V
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if (press) {
			// Set before the switch, so an Id outside 0 to 2 leaves the game in the UI play type
			// instead of returning to Home.
			GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
			switch(Id){
			case 0:
				AndroidNativeUtility.OpenAppRatingPage ("market://details?id=com.calnotix.jumpychickensaga");
				IngameUIManager.Instance.blackScreen.SetActive(false);
				IngameUIManager.Instance.promotionPage.animation.Play("CloseHurdleInfo");
				IngameUIManager.Instance.isPromotion = false;
				AnalyzeManager.retention(AnalyzeManager.CategoryType.UI, AnalyzeManager.ActionType.jumpyChickenSaga);
				GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
				break;
			case 1:
				AndroidNativeUtility.OpenAppRatingPage ("market://details?id=com.calnotix.gridheroes");
				IngameUIManager.Instance.blackScreen.SetActive(false);
				IngameUIManager.Instance.promotionPage.animation.Play("CloseHurdleInfo");
				IngameUIManager.Instance.isPromotion = false;
				AnalyzeManager.retention(AnalyzeManager.CategoryType.UI, AnalyzeManager.ActionType.gridHeroes);
				GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
				break;
			case 2:
				AndroidNativeUtility.OpenAppRatingPage ("market://details?id=com.calnotix.spaceshipv");
				IngameUIManager.Instance.blackScreen.SetActive(false);
				IngameUIManager.Instance.promotionPage.animation.Play("CloseHurdleInfo");
				IngameUIManager.Instance.isPromotion = false;
				AnalyzeManager.retention(AnalyzeManager.CategoryType.UI, AnalyzeManager.ActionType.spaceshipV);
				GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
				break;
			}
		}
	}

	/// <summary>
	/// Staged sequence: 0.5 s to show the overlay and thanks panel, 0.5 s more for the coin
	/// animation, 1.1 s before paying out, then 0.2 s and 0.5 s to tear down, about 2.8 s in all.
	/// </summary>
	IEnumerator Reward(){
		yield return new WaitForSeconds (0.5f);
		IngameUIManager.Instance.blackScreen.SetActive (true);
		thanksCalnotix.SetActive (true);
		thanksCalnotix.animation.Play ("OpenRewardAds");
		yield return new WaitForSeconds (0.5f);
		IngameUIManager.Instance.rewardCoin.SetActive (true);
		IngameUIManager.Instance.rewardCoin.animation.Play ("RewardCoin");
		yield return new WaitForSeconds (1.1f);
		AudioManager.Instance.PlaySFX (AudioManager.SFXType.TouchCoinMulti, true);
		// Gold is added only after the coin animation. The coin label, upgrade and alter checks
		// and quick buttons are refreshed from the new total before SaveData runs.
		GameManager.gold += 500;
		IngameUIManager.Instance.SetCoin (GameManager.gold);
		IngameUIManager.Instance.checkUpgradeCoin ();
		IngameUIManager.Instance.checkAvilAlter ();
		IngameUIManager.Instance.EnableQuickButton ();
		GameManager.Instance.SaveData ();
		yield return new WaitForSeconds (0.2f);
		IngameUIManager.Instance.rewardCoin.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		IngameUIManager.Instance.blackScreen.SetActive (false);
		thanksCalnotix.SetActive (false);
		GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
	}
}
