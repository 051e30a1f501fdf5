/*
 * Closes the review prompt for either answer and returns to the Home play type with the black
 * screen hidden. Only the review button opens the app rating page.
 */
using UnityEngine;

public class UIButtonForOpenReviewUI : UIButton
{
    public GameObject reviewUI;
    public GameObject nonReviewUI;
    public bool isReviewButtonClick; //false Non, true Review
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (press)
        {
            IngameUIManager.Instance.CloseReview();
            // Written before the branch, so either answer marks the prompt as handled.
            PlayerPrefs.SetInt("Review", 1);
            if (isReviewButtonClick)
            {
                AndroidNativeUtility.OpenAppRatingPage("market://details?id=com.example.game");
            }

            transform.localScale = new Vector3(0.8f,0.8f,0.8f);
            GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
            IngameUIManager.Instance.blackScreen.SetActive(false);

        }

        else if (!press)
        {
            transform.localScale = Vector3.one;
        }
    }
}
