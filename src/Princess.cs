/*
 * Registers itself as the static Instance on Awake and starts the smile animation on
 * PrincessAnimation.
 */
using UnityEngine;

public class Princess : ObjectBase
{
	public static Princess Instance;
	public Sprite[] princessSprites;
	public bool isSmile = false;
	
	private void Awake()
	{
		Instance = this;
	}
	
	public void Smile()
	{
		PrincessAnimation.Instance.Play(PrincessAnimation.AnimationState.Smile);
	}
}
