/*
 * Plays looping sprite-frame animations on a pet's SpriteRenderer. Play selects the move or skill
 * sprite array and restarts from frame 0; Update then advances one frame each time more than
 * animDelay seconds have passed, until Stop leaves the last sprite showing.
 */
using UnityEngine;

public class PetAnimation : MonoBehaviour
{
	public enum AnimationState
	{
		Move,
		Skill
	}
	
	public static PetAnimation Instance;

	public AnimationState currentAnimState;
	public ObjectBase petImage;

	public Sprite[] move;
	public Sprite[] skill;
	
	bool isPlay;	

	float animStartTime;
	float animDelay = 0.1f;
	int currentAnim;	

	int maxAnimCount;
	Sprite[] animSprite;
	
	void Awake()
	{
		Instance = this;
		
		// Overrides any inspector value with the PetObject's image, so a PetObject must sit on
		// this same GameObject.
		petImage = GetComponent<PetObject>().petImage;
	}
	
	
	public void Play(AnimationState state)
	{
		isPlay = true;
		currentAnim = 0;
		
		switch(state)
		{
		case AnimationState.Move:
			maxAnimCount = move.Length;
			animSprite = move;
			animDelay = 0.1f;
			break;
		case AnimationState.Skill:
			maxAnimCount = skill.Length;
			animSprite = skill;
			animDelay = 0.1f;
			break;
		}
		
		currentAnimState = state;
		// Restarting the timer means the first sprite appears only after animDelay has passed.
		animStartTime = Time.time;		
	}
	
	public void Stop()
	{
		isPlay = false;
	}
	
	void Update()
	{
	
		_UpdateAnimation();
	}
					
	void _UpdateAnimation()
	{
		if(!isPlay) return;
		
		// With 3 sprites and a 0.1 s delay, frames 0, 1, 2 show about 0.1 s apart, then the index
		// wraps to 0. The chosen array needs at least one sprite, since index 0 is read.
		if(Time.time - animStartTime > animDelay)
		{
			animStartTime = Time.time;
			petImage.cachedSpriteRenderer.sprite = animSprite[currentAnim];
			
			if(currentAnim >= maxAnimCount-1)
			{
				currentAnim = 0;
			}			
			else
			{
				currentAnim ++;
			}		
		}		
	}
}
