/*
 * On the home screen, a press opens the achievements screen through Unity's Social API, or starts
 * sign-in first if the local user is not authenticated.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class UIButtonForAchievement : UIButton {
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);
		// Passes unless the tutorial is running with buttons locked.
		if (!Tutorial.Instance.isPlay||!Tutorial.Instance.isButtonLock) {
			if (GameManager.Instance.currentPlayType == GameManager.PlayType.Home) {
				if (press) {
					AudioManager.Instance.PlaySFX (AudioManager.SFXType.ButtonClick, true);
					if (Social.localUser.authenticated){
						Social.ShowAchievementsUI();
					}else{
						Social.localUser.Authenticate((bool success) => {});
					}
					transform.localScale = new Vector3(0.9f,0.9f,1f);
				} else {
					transform.localScale = Vector3.one;
				}
			}
		}
	}
}
