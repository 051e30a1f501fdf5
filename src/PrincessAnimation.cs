/*
 * Cycles the princess sprite through a frame array at a fixed delay while playing. Play(Smile)
 * loads the smile frames and Stop(Stop) shows the single still sprite.
 */
using UnityEngine;

public class PrincessAnimation : MonoBehaviour
{
	public enum AnimationState
	{
		Stop,
		Smile,
	}
	
	public static PrincessAnimation Instance;
	public AnimationState currentAnimState;
	private float animDelay = 0.5f;
	private bool isPlay = false;
	private float animStartTime;
	private Sprite[] animSprite;
	
	private int maxAnimCount = 2;
	private int currentAnim;
	
	public Sprite stop;
	public Sprite[] smile;
	
	public SpriteRenderer princessImage;
	
	private void Awake()
	{
		Instance = this;
	}
	
	public void Play(AnimationState state)
	{
		isPlay = true;
		currentAnim = 0;
		
		// Only Smile loads frames. Playing another state reuses whatever animSprite already holds.
		switch (state)
		{
		case AnimationState.Smile:
			maxAnimCount = smile.Length;
			animSprite = smile;
			animDelay = 0.5f;
			break;
		}
		
		animStartTime = Time.time;
	}
	
	public void Stop(AnimationState state)
	{
		isPlay = false;
		switch (state)
		{
		case AnimationState.Stop:
			princessImage.sprite = stop;
			break;
		}
	}
	
	private void Update()
	{
		_UpdateAnimation();
	}
	
	private void _UpdateAnimation()
	{
		if (isPlay == false)
		{
			return;
		}
		
		// The first frame appears only after animDelay has passed, not when Play is called.
		if ((Time.time - animStartTime) > animDelay)
		{
			animStartTime = Time.time;
			princessImage.sprite = animSprite[currentAnim];
			// Wraps the index so that with three smile frames the sequence runs 0, 1, 2, 0, and so
			// on.
			if (currentAnim >= (maxAnimCount - 1))
			{
				currentAnim = 0;
			}
			else
			{
				currentAnim++;
			}
		}
	}
}
