using UnityEngine;

/// <summary>
/// Tutorial close button for the hurdle info.
/// </summary>
public class UIButtonForCloseHurdleInfo : UIButton {

	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		
		if (press) {
			AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true);
			Tutorial.Instance.CloseHurdleInfo ();
		}
	}
}
