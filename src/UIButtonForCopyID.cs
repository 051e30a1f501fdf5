/*
 * On press in the UI or Main play types, copies the player's ObjectId to the clipboard and shows
 * an Android toast. It shrinks the button until release.
 */
using UnityEngine;

public class UIButtonForCopyID : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI || GameManager.Instance.currentPlayType == GameManager.PlayType.Main)
        {
            if (press)
            {
                ClipboardManager.Instance.SetString("UserID", GameManager.ObjectId);
                // A z scale of 0 only flattens depth. Release restores Vector3.one.
                transform.localScale = new Vector3(0.8f, 0.8f, 0);
                SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ShowToastNotification("UserID Copied");
            }

            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }
}
