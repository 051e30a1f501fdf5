using UnityEngine;

/// <summary>
/// Announces a newly unlocked stage by its name.
/// </summary>
public class UIUnlockedScreen : MonoBehaviour
{
	public TextMesh stageName;

	public void Set(int stage)
	{
		stageName.text = I18NTexts.Get("STAGE_NAME_" + stage);
	}
}
