using UnityEngine;

/// <summary>
/// The change-speed and move-speed row of the upgrade menu. Prices are in crystals, as
/// UIButtonForUpgradeChangeSpeed and UIButtonForUpgradeMoveSpeed charge them.
/// </summary>
public class UIUpgradeSpeed : MonoBehaviour
{
	public TextMesh changePriceText;
	public TextMesh movePriceText;

	public GameObject changeSpeedDisable;
	public GameObject changeAlter;
	public GameObject moveSpeedDisable;
	public GameObject moveAlter;

	/// <summary>
	/// 5 crystals per 0.5 step above 3.5.
	/// </summary>
	public int changePrice
	{
		get { return (int)(((IngameUIManager.Instance.m_CharacterInstance.changeSpeed - 3.5f) / 0.5f) * 5); }
	}

	/// <summary>
	/// 5 crystals per point above 29.
	/// </summary>
	public int movePrice
	{
		get { return (IngameUIManager.Instance.m_CharacterInstance.moveSpeed - 29) * 5; }
	}

	public void Set()
	{
		changePriceText.text = changePrice.ToString();
		movePriceText.text = movePrice.ToString();
	}
}
