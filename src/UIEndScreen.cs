using UnityEngine;
using System.Collections;

/// <summary>
/// The end of an episode, after the princess is saved. Set shows the story; when it ends or is
/// skipped, the next stage is unlocked as after any finished house, and entering that stage calls
/// Unset. skipEndingStory cuts the final ending short and restarts the game, as the ending does.
/// </summary>
public class UIEndScreen : Singleton<UIEndScreen>
{
	public GameObject screen;
	public GameObject story;

	public void Set()
	{
		screen.SetActive(true);
		story.SetActive(true);
		StartCoroutine("PlayStory");
	}

	public void Unset()
	{
		screen.SetActive(false);
	}

	/// <summary>
	/// Acts only while the story shows, so a story that already ended does not unlock twice.
	/// </summary>
	public void skipStory()
	{
		if (story.activeSelf)
		{
			StopCoroutine("PlayStory");
			EndStory();
		}
	}

	public void skipEndingStory()
	{
		IngameUIManager.Instance.StopCoroutine("beContinue");
		Application.LoadLevel(0);
	}

	IEnumerator PlayStory()
	{
		yield return new WaitForSeconds(10f);
		EndStory();
	}

	private void EndStory()
	{
		story.SetActive(false);
		IngameUIManager.Instance.StartCoroutine("StageUnlocked", GameManager.stage + 1);
	}
}
