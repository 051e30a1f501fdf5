/*
 * Plays a sprite array on a coroutine started by name, so StopCoroutine with the same string can
 * halt it. OnEnable restarts it when isOnEnable is set, and OnDisable stops it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public struct AnimationInformation
{
	public bool isOnEnable;
	public float duration;
	public bool loop;
	
	public AnimationInformation(bool isOnEnable, float duration, bool loop)
	{
		this.isOnEnable = isOnEnable;
		this.duration = duration;
		this.loop = loop;
	}
}

public class SpriteAnimation : MonoBehaviour
{
	public AnimationInformation curAnimationInformation;
	public SpriteRenderer targetRenderer;
	public Sprite[] animationSprite;
	
	private System.Action animationAction;

	void OnEnable()
	{
		if (curAnimationInformation.isOnEnable)
		{
			// Stopping first ensures only one copy of the coroutine runs after a restart.
			StopCoroutine("animationUpdate");
			StartCoroutine("animationUpdate");
		}
	}

	void OnDisable()
	{
		StopCoroutine("animationUpdate");
	}

	public void playAnimation()
	{
		StopCoroutine("animationUpdate");
		StartCoroutine("animationUpdate");
	}
	
	public void stopAnimation()
	{
		StopCoroutine("animationUpdate");
	}

	private IEnumerator animationUpdate()
	{
		int imageIndex = 0;
		
		while (true)
		{
			if (targetRenderer == null)
			{
				break;
			}

			// The wait comes before every frame, including the first, so nothing changes for one
			// full duration.
			yield return new WaitForSeconds(curAnimationInformation.duration);
			
			// After the last frame, the animation restarts at 0 when looping, or ends. An empty
			// array always ends here.
			if (imageIndex >= animationSprite.Length)
			{
				if (curAnimationInformation.loop && animationSprite.Length > 0)
				{
					imageIndex = 0;
				}
				else
				{
					break;
				}
			}
			
			targetRenderer.sprite = animationSprite[imageIndex];
			imageIndex++;
			
			if (animationAction != null)
			{
				animationAction();
			}
		}
	}
}
