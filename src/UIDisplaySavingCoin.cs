using UnityEngine;

/// <summary>
/// The saving-coin box page: the coins saved, the full-box signs, and the mask over the box upgrade.
/// The callers reset the full-box signs themselves when the box is emptied or upgraded.
/// </summary>
public class UIDisplaySavingCoin : MonoBehaviour
{
	public static UIDisplaySavingCoin Instance;

	public TextMesh coinText;
	public Animation fullCoinAnim;
	public GameObject fullMessageInBox;
	public GameObject fullmessageObject;
	public ParticleSystem fullParticle;
	public GameObject upgradeMask;

	void Awake()
	{
		Instance = this;
	}

	public void SetCoin(int coin)
	{
		coinText.text = GameManager.ChangeCoin(coin);
		if (GameManager.savingCoin >= GameManager.saveCoinLimit)
		{
			fullMessageInBox.SetActive(true);
			fullmessageObject.SetActive(true);
			fullCoinAnim.Play();
			fullParticle.Play();
		}
	}

	/// <summary>
	/// Masks the box upgrade while the crystals are short of its price or the level is at its cap of
	/// 70.
	/// </summary>
	public void checkSavingGoldUpgradeMask()
	{
		upgradeMask.SetActive(GameManager.crystal < UIButtonForSaveCoinUpgrade.getcrystalPrice() || GameManager.saveCoinLevel >= 70);
	}
}
