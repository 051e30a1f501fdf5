/*
 * Fills the collection screen from the unlocked-stage data. Each slot shows its icon or an empty
 * sprite, and its name and info text are coloured by whether that stage is unlocked and whether
 * its index falls below the unlocked stage count. It also plays the per-item info open and close
 * animations.
 */
using UnityEngine;

public class CollectionUI : MonoBehaviour
{
    public SpriteRenderer[] ItemSlot;
    public Sprite[] ItemIcon;
    public TextMesh[] textItem;
    public TextMesh[] textavailable;
    public TextMesh textCollected;
    public GameObject[] textInfo;
    public Animation[] itemInfos;
    public Sprite emptySprite;

    public bool isItemInfoOpen = false;
    public int selectitem = -1;
    int[] itemInfoIndex = new int[0];

    public void LoadCollection()
    {
        // Shows the unlocked stage count against the total length of the unlock array.
        textCollected.text = string.Format(I18NTexts.Get("COLLECTION_COLLECTED"), GameManager.unlockedStage, GameManager.unlockedStages.Length);
        // All the parallel arrays, ItemSlot, ItemIcon, textItem, textavailable, textInfo and
        // GameManager.unlockedStages, must have at least ItemSlot.Length entries.
        for (int i = 0; i < ItemSlot.Length; i++)
        {
            if (GameManager.unlockedStages[i] == true)
            {
                ItemSlot[i].sprite = ItemIcon[i];
                textItem[i].color = Color.white;
            }
            else
            {
                ItemSlot[i].sprite = emptySprite;
                textItem[i].color = Color.gray;
            }
            // Item names come from consecutive text ids starting at 350, so slot 2 reads id 352.
            textItem[i].text = I18NTexts.Get(350 + i);

            // With unlockedStage 3, slots 0 to 2 get the pale yellow availability colour and white
            // info text, and every later slot gets red and gray.
            if (i < GameManager.unlockedStage)
            {
                textavailable[i].color = new Color(0.9137f, 0.9372f, 0.5803f);
                // An info entry is either a single TextMesh or a parent whose children each hold a
                // TextMesh.
                if (textInfo[i].transform.childCount == 0)
                {
                    textInfo[i].GetComponent<TextMesh>().color = Color.white;
                }
                else
                {
                    for (int j = 0; j < textInfo[i].transform.childCount; j++)
                    {
                        textInfo[i].transform.GetChild(j).GetComponent<TextMesh>().color = Color.white;
                    }
                }
            }
            else
            {
                textavailable[i].color = new Color(0.7843f, 0.0000f, 0.0000f);
                if (textInfo[i].transform.childCount == 0)
                {
                    textInfo[i].GetComponent<TextMesh>().color = Color.gray;
                }
                else
                {
                    for (int j = 0; j < textInfo[i].transform.childCount; j++)
                    {
                        textInfo[i].transform.GetChild(j).GetComponent<TextMesh>().color = Color.gray;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The item index selects the Animation component, which then plays the clip with this name.
    /// </summary>
    public void OpenItemInfo(int item)
    {
        itemInfos[item].Play("OpenItemInfo");
    }

    public void CloseItemInfo(int item)
    {
        itemInfos[item].Play("CloseItemInfo");
    }
}
