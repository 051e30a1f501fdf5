/*
 * Handles the buttons of the two review prompts, chosen by Id. Each button acts only when reviewOn
 * matches its prompt. It then returns to Home, hides the overlay and plays the close animation.
 */
using UnityEngine;

public class UIButtonForCloseReviewUI : UIButton
{
	public GameObject reviewUI;
	public GameObject nonReviewUI;
	public bool reviewOn;
	/// <summary>
	/// 0 opens the rating page, 1 closes the review prompt and 2 closes the other prompt; other
	/// values only change the scale.
	/// </summary>
	public int Id;
	
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if (press) {
			switch(Id){
			case 0:
				if(reviewOn){
					// Stores Review = 1 in PlayerPrefs before opening the rating page.
					PlayerPrefs.SetInt("Review",1);
					AndroidNativeUtility.OpenAppRatingPage ("market://details?id=com.calnotix.underheroes");
					GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
					IngameUIManager.Instance.blackScreen.SetActive(false);
					reviewUI.animation.Play ("ReviewUIClose");
				}
				break;
			case 1:
				if(reviewOn){
					GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
					IngameUIManager.Instance.blackScreen.SetActive(false);
					reviewUI.animation.Play ("ReviewUIClose");
				}
				break;
			case 2:
				if(!reviewOn){
					GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
					IngameUIManager.Instance.blackScreen.SetActive(false);
					nonReviewUI.animation.Play ("ReviewUIClose");
				}
				break;
			default:
				break;
			}
			// Shrinks to 80% on press regardless of Id or reviewOn.
			transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		} else {
			transform.localScale = Vector3.one;
		}
	}
}
