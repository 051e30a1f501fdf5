/*
 * On press, shrinks the button to 90% and closes the quit dialog; release restores full scale.
 */
using UnityEngine;

public class UIButtonForCloseQuit : UIButton
{
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if (press) {
			transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			IngameUIManager.Instance.CloseQuit ();
		} else {
			transform.localScale = Vector3.one;
		}
	}
}
