using UnityEngine;

/// <summary>
/// One miner's row in the upgrade menu. The miner is the character at this row's index in
/// IngameUIManager.upgradeContents, and the prices are those of UIButtonForUpgradeOption.GetPrice:
/// 5 × level^2.5, truncated.
/// </summary>
public class UIUpgradeContent : MonoBehaviour
{
	public TextMesh powerLevelText;
	public TextMesh powerPriceText;
	public TextMesh staminaLevelText;
	public TextMesh staminaPriceText;

	public GameObject powerDisableBlock;
	public GameObject powerUpgradeAlter;
	public GameObject staminaDisableBlock;
	public GameObject staminaUpgradeAlter;

	public int powerPrice
	{
		get { return (int)(Mathf.Pow(info.power, 2.5f) * 5); }
	}

	public int staminaPrice
	{
		get { return (int)(Mathf.Pow(info.stamina, 2.5f) * 5); }
	}

	private CharacterInfo info
	{
		get
		{
			IngameUIManager ui = IngameUIManager.Instance;
			return ui.m_CharacterInstance.characters[System.Array.IndexOf(ui.upgradeContents, this)].info;
		}
	}

	public void Set()
	{
		powerLevelText.text = "Lv." + info.power;
		powerPriceText.text = GameManager.ChangeCoin(powerPrice);
		staminaLevelText.text = "Lv." + info.stamina;
		staminaPriceText.text = GameManager.ChangeCoin(staminaPrice);
	}
}
