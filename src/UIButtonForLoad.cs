/*
 * On press in the UI or Main play types, and when no tutorial button lock applies, loads saved
 * progress from the cloud. A signed-in user loads at once. Otherwise the press only asks the user
 * to sign in and shows a toast if that fails.
 */
using UnityEngine;

public class UIButtonForLoad : UIButton
{
	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);

		// Passes outside the tutorial, or inside it while buttons are unlocked.
		if (Tutorial.Instance.isPlay == false || (Tutorial.Instance.isPlay == true && Tutorial.Instance.isButtonLock == false))
		{
            if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI || GameManager.Instance.currentPlayType == GameManager.PlayType.Main)
            {
                if (press)
                {
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                    if (Social.localUser.authenticated)
                    {

                        GameManager.Instance.LoadFromCloud();
                    }

                    else
                    {
                        // A successful sign-in here does not load; only a later press does.
                        Social.localUser.Authenticate(
                            (bool success) =>
                            {
                                if (!success)
                                {
                                    SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ShowToastNotification("GooglePlay login is required");
                                }
                            }
                            );
                    }
                    transform.localScale = new Vector3(0.9f, 0.9f, 1);
				}

				else
				{
					transform.localScale = Vector3.one;
				}
			}
		}
	}
}
