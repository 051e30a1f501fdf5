/*
 * Plays the "SleepEffect" animation and restores the stored base scale on reset.
 */
using UnityEngine;

public class SleepEffectObject : ObjectBase
{
	public Vector3 baseScale;

	public void Play()
	{
		cachedAnimation.Play("SleepEffect");
	}

	public void Reset()
	{
		cachedTransform.localScale = baseScale;
	}
}
