using UnityEngine;

/// <summary>
/// The offer to double the coins just collected from the saving box by watching an ad.
/// </summary>
public class UIDoubleCoinChance : Singleton<UIDoubleCoinChance>
{
	public TextMesh coinText;

	public void initDoubleCoinUI(int coin)
	{
		coinText.text = GameManager.ChangeCoin(coin);
	}
}
