/*
 * Toggles the info panel for one slot of the collection screen and keeps at most one panel open.
 * The state lives on collectionUI: selectitem holds the open slot's index (-1 when none) and
 * isItemInfoOpen says whether any panel is open. Opening plays the open animation and enlarges
 * this button's collider, so taps over the panel reach it. Closing restores the small collider.
 */
using UnityEngine;

public class UIButtonForCollectionInfo : UIButton
{
    /// <summary>
    /// Index into both collectionUI.itemInfos and ItemSlot, so it must be in range for both.
    /// </summary>
    public int itemId;
    public bool isOpen = false;

    public SpriteRenderer itemSprite;

    void Awake()
    {
        itemSprite = transform.GetComponent<SpriteRenderer>();
    }

    
    public override void OnClick()
    {
       

        base.OnClick();
    }

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

      

        if (press)
        {
           
            AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
            // No panel is open, so this slot's panel opens.
            if (!IngameUIManager.Instance.collectionUI.isItemInfoOpen)
            {

                IngameUIManager.Instance.collectionUI.selectitem = itemId;
                IngameUIManager.Instance.collectionUI.itemInfos[itemId].Play("OpenItemInfo1");

                IngameUIManager.Instance.collectionUI.isItemInfoOpen = true;

                GetComponent<BoxCollider2D>().size = new Vector2(2.5f, 3);
            }

            else 
            {
                // A panel is open, so it is closed first, and the collider of the open slot is
                // shrunk through its ItemSlot parent. That slot may belong to another button.
                int openItem = IngameUIManager.Instance.collectionUI.selectitem;

                IngameUIManager.Instance.collectionUI.itemInfos[openItem].Play("CloseItemInfo1");
                IngameUIManager.Instance.collectionUI.ItemSlot[openItem].transform.parent.GetComponent<BoxCollider2D>().size = new Vector2(0.25f, 0.3f);
                
                // Tapping a different slot switches panels. Tapping the same slot leaves all
                // panels closed.
                if (IngameUIManager.Instance.collectionUI.selectitem != itemId)
                {


                    IngameUIManager.Instance.collectionUI.itemInfos[itemId].Play("OpenItemInfo1");
               
                    IngameUIManager.Instance.collectionUI.selectitem = itemId;
                    IngameUIManager.Instance.collectionUI.isItemInfoOpen = true;

                    GetComponent<BoxCollider2D>().size = new Vector2(2.5f, 3);
                }

                else
                {
                    IngameUIManager.Instance.collectionUI.selectitem = -1;
                    IngameUIManager.Instance.collectionUI.isItemInfoOpen = false;
                    GetComponent<BoxCollider2D>().size = new Vector2(0.25f, 0.3f);
					

                }
            }
        }
    }
}
