using UnityEngine;

/// <summary>
/// One button in the pet dialog with three states: buy, equip, or already equipped. Only the child
/// object for the current state is visible.
/// </summary>
public class UIButtonForPetPopup : UIButton
{
    public GameObject purchaseBtn;
    public GameObject useBtn;
    public GameObject selectedBtn;
    public enum ButtonTypePetDialog
    {
        Purchase = 0,
        Use,
        Selected
    }
    public PetManager.PetType petType;
    public TextMesh priceText;

    private ButtonTypePetDialog curButtonType;
    /// <summary>
    /// curButtonType starts at its default value, Purchase (0), so until something sets it the buy
    /// button is the one shown.
    /// </summary>
    private void Awake()
    {
        SetButtonType(curButtonType);
    }

    public void SetButtonType(ButtonTypePetDialog buttonType)
    {
        curButtonType = buttonType;
        switch (curButtonType)
        {
            case ButtonTypePetDialog.Purchase:
                purchaseBtn.SetActive(true);
                useBtn.SetActive(false);
                selectedBtn.SetActive(false);
                break;
            case ButtonTypePetDialog.Use:
                purchaseBtn.SetActive(false);
                useBtn.SetActive(true);
                selectedBtn.SetActive(false);
                break;
            case ButtonTypePetDialog.Selected:
                purchaseBtn.SetActive(false);
                useBtn.SetActive(false);
                selectedBtn.SetActive(true);
                break;
            // Unknown values fall back to the purchase layout, so exactly one child stays visible.
            default:
                purchaseBtn.SetActive(true);
                useBtn.SetActive(false);
                selectedBtn.SetActive(false);
                break;
        }
    }

    public void SetPriceText(int price)
    {
        priceText.text = price.ToString();
    }

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (press)
        {
            if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                // The action depends on the state at the time of the press. Equipping stores the
                // pet's enum value as the index, and pressing the selected pet unequips it by
                // setting -1.
                switch (curButtonType)
                {
                    case ButtonTypePetDialog.Purchase:
                        PetManager.Instance.buyPet(petType);
                        break;
                    case ButtonTypePetDialog.Use:
                        PetManager.Instance.idxCurrentPet = (int)petType;
                        break;
                    case ButtonTypePetDialog.Selected:
                        PetManager.Instance.idxCurrentPet = -1;
                        break;
                    default:
                        break;
                }
                // The state is refreshed after every action so all pet buttons reflect the new
                // purchase or selection.
                PetManager.Instance.SetUIButton();
                // The z scale of 0 differs from the 1 the other buttons use; the release restores
                // Vector3.one.
                transform.localScale = new Vector3(0.8f, 0.8f, 0);
            }
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

}
