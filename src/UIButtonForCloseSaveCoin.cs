/*
 * On press, shrinks to 90% and closes either the saving-coin page or the double-coin panel, as
 * isDoubleCoinUI selects; release restores full scale.
 */
using UnityEngine;

public class UIButtonForCloseSaveCoin : UIButton
{
	public bool isDoubleCoinUI;

	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);

		if (press) {
			transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			if(!isDoubleCoinUI)
				IngameUIManager.Instance.CloseSavingCoinPage();
			else
				IngameUIManager.Instance.CloseDoubleCoinUI();
		} else {
			transform.localScale = Vector3.one;
		}
	}
}
