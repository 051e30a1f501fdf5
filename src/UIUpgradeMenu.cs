using UnityEngine;

/// <summary>
/// The upgrade menu (anvil). IngameUIManager plays its open and close clips.
/// </summary>
public class UIUpgradeMenu : MonoBehaviour
{
	/// <summary>
	/// Shows each miner's power and stamina levels and prices, and the speed prices.
	/// </summary>
	public void SetUI()
	{
		UIUpgradeContent[] contents = IngameUIManager.Instance.upgradeContents;
		for (int i = 0; i < contents.Length; i++)
		{
			contents[i].Set();
		}
		IngameUIManager.Instance.upgradeSpeed.Set();
	}
}
