using UnityEngine;

/// <summary>
/// Shows the item that clearing a stage has just unlocked. StageUnlocked sets unlockedStage to the
/// cleared stage before calling Set, so the item is index unlockedStage - 1, named by text 350 + index
/// like the collection book.
/// </summary>
public class UIItemScreen : MonoBehaviour
{
	public SpriteRenderer itemRenderer;
	public Sprite[] itemSprites;
	public TextMesh itemName;

	public void Set()
	{
		int item = GameManager.unlockedStage - 1;
		itemRenderer.sprite = itemSprites[item];
		itemName.text = I18NTexts.Get(350 + item);
		gameObject.SetActive(true);
	}
}
