/*
 * Toggles an item's info panel in the Home play type, or while a panel is open, but never during
 * the tutorial. Opening raises the item's sorting order to 8 and widens its collider to radius 5.
 * Closing returns to order 4, radius 0.2 and the Float animation.
 */
using UnityEngine;

public class UIButtonForItemInfo : UIButton
{
    public int itemId;
    public bool isOpen = false;

    public SpriteRenderer itemSprite;
    

    void Awake()
    {
        itemSprite = transform.GetComponent<SpriteRenderer>();
    }

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        // The open-panel check lets a closing tap through even when the play type is not Home.
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.Home || IngameUIManager.Instance.isItemInfoOpen == true)
        {
            if (press)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                if (!Tutorial.Instance.isPlay)
                {
                    if (!IngameUIManager.Instance.isItemInfoOpen)
                    {
                        IngameUIManager.Instance.OpenItemInfo(itemId);
                        IngameUIManager.Instance.itemInfoNum = itemId;
                        IngameUIManager.Instance.isItemInfoOpen = true;

                        itemSprite.sortingOrder = 8;

                        GetComponent<CircleCollider2D>().radius = 5f;
                    }

                    else
                    {
                        // Any tap while a panel is open closes it, passing this button's own
                        // itemId rather than itemInfoNum.
                        IngameUIManager.Instance.CloseItemInfo(itemId);
                        IngameUIManager.Instance.isItemInfoOpen = false;

                        itemSprite.sortingOrder = 4;
                        // animation is Unity's legacy shortcut to this object's Animation
                        // component.
                        animation.Play("Float");

                        GetComponent<CircleCollider2D>().radius = 0.2f;
                       }
                }
            }
        }
    }
}
