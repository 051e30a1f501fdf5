using UnityEngine;

public class UIButtonForSave : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);


        if (!Tutorial.Instance.isPlay || !Tutorial.Instance.isButtonLock)
        {
            // Main is allowed as well as UI, so the save also works from the main screen.
            if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI ||(GameManager.Instance.currentPlayType == GameManager.PlayType.Main))
            {
                if (press)
                {


                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                    // A tutCount of 0 means the tutorial has not finished; saving is refused with
                    // an alert.
                    if (GameManager.tutCount == 0)
                    {
                        AndroidMessage.Create("Alert", "Not available before finishing Tutorial");
                    }
                    else
                    {
                        // A signed-in press saves at once. Otherwise it only starts the login, and
                        // the user must press again after signing in.
                        if (Social.localUser.authenticated)
                        {
                            GameManager.Instance.SaveToCloud();
                        }
                        else
                        {
                            Social.localUser.Authenticate((bool success) =>
                            {
                                if (!success)
                                {
                                    // Only a failed login gives feedback; a successful one shows
                                    // nothing and saves nothing.
                                    SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ShowToastNotification("GooglePlay login is required");
                                }
                            });
                        }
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
