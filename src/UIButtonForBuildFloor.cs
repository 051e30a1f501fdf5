/*
 * In the UI play type, a press buys and starts building the next floor if that floor is within
 * maxFloors and there is enough gold.
 */
using UnityEngine;

public class UIButtonForBuildFloor : UIButton
{
	private int m_nextFloor;
	private int m_price;
	
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);

		if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI) {
			if (press) {
				// The tutorial step is marked done on any press here, even if the purchase below
				// fails.
				if (Tutorial.Instance.isPlay && !Tutorial.Instance.isFirstBuiltFloor) {
					Tutorial.Instance.isFirstBuiltFloor = true;
				}
				m_nextFloor = GameManager.nextFloor;
				if (m_nextFloor <= GameManager.maxFloors) {
					m_price = GameManager.nextFloorPrice;
					// Example: with 1200 gold and a price of 1000, the floor is built and 200 gold
					// remains; with 900 gold nothing happens.
					if (GameManager.gold >= m_price) {
						AudioManager.Instance.PlaySFX (AudioManager.SFXType.BuildHouse, true);
						AudioManager.Instance.fadeBGM (0.1f);
						// The play type switches to Build before gold is spent and the coin UI is
						// refreshed.
						GameManager.Instance.currentPlayType = GameManager.PlayType.Build;
						GameManager.gold -= m_price;
						
						IngameUIManager.Instance.SetCoin(GameManager.gold);
						IngameUIManager.Instance.checkUpgradeCoin();
						IngameUIManager.Instance.checkAvilAlter();
						IngameUIManager.Instance.EnableQuickButton();
						
						
						IngameUIManager.Instance.StartBuildFloor(m_nextFloor);
						IngameUIManager.Instance.SetQuickButton();
					}
				}
			}
		}
	}
}
