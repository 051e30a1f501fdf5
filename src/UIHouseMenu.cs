using UnityEngine;

/// <summary>
/// The house menu: the next floor with its price, and a mask over the build button while the floor
/// cannot be built.
/// </summary>
public class UIHouseMenu : MonoBehaviour
{
	public static UIHouseMenu Instance;

	public TextMesh floorText;
	public TextMesh priceText;
	public GameObject disableBlock;
	public GameObject buildAlert;

	void Awake()
	{
		Instance = this;
	}

	public void Set()
	{
		floorText.text = GameManager.nextFloor.ToString();
		priceText.text = GameManager.ChangeCoin(GameManager.nextFloorPrice);
	}

	/// <summary>
	/// Masks the build button while the gold is short or the house has all its floors, and shows the
	/// build alert otherwise.
	/// </summary>
	public void SetDisableBlock()
	{
		bool isBuildable = GameManager.gold >= GameManager.nextFloorPrice && GameManager.currentFloor < GameManager.maxFloors;
		disableBlock.SetActive(!isBuildable);
		buildAlert.SetActive(isBuildable);
	}
}
