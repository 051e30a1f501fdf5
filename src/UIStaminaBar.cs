using UnityEngine;

/// <summary>
/// A character's stamina gauge: the bar's x scale is the remaining ratio, so 1 is full.
/// </summary>
public class UIStaminaBar : MonoBehaviour
{
	public Transform bar;

	/// <summary>
	/// Stamina can drop below zero, so the ratio is kept from going negative and mirroring the bar.
	/// </summary>
	public void Set(float ratio)
	{
		Vector3 scale = bar.localScale;
		bar.localScale = new Vector3(Mathf.Max(0f, ratio), scale.y, scale.z);
	}
}
