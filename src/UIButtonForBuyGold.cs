/*
 * In the UI play type, a press trades 100 crystal for the gold amount that Exchange returns. It
 * then refreshes the coin-dependent UI, saves and logs the exchange.
 */
using UnityEngine;

public class UIButtonForBuyGold : UIButton {

	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI) {
			if (press) {
				AudioManager.Instance.PlaySFX (AudioManager.SFXType.TouchCoin, true);
				// With fewer than 100 crystal, the press only plays the sound and changes the
				// scale.
				if (GameManager.crystal >= 100) {
					// Skipped when the exchanged gold would pass int.MaxValue.
					if (GameManager.gold <= int.MaxValue - (int)IngameUIManager.Instance.Exchange ()) {
						// Example: if gold is int.MaxValue - 100 and Exchange returns 500, nothing
						// is deducted or added.
						GameManager.crystal -= 100;
						IngameUIManager.Instance.SetCrystal (GameManager.crystal);
						GameManager.gold += (int)IngameUIManager.Instance.Exchange ();
						IngameUIManager.Instance.SetCoin (GameManager.gold);
						IngameUIManager.Instance.checkUpgradeCoin ();
						IngameUIManager.Instance.checkAvilAlter ();
						IngameUIManager.Instance.EnableQuickButton ();
						GameManager.Instance.SaveData ();

						AnalyzeManager.retention (AnalyzeManager.CategoryType.IAP, AnalyzeManager.ActionType.coinExchange);
					}
				}
				// The press scale applies whether or not the exchange happened.
				transform.localScale = new Vector3(0.9f,0.9f,1f);
			} else {
				transform.localScale = Vector3.one;
			}
		}
	}
}
