/*
 * Opens the collection book and loads the collection when the current play type matches
 * targetType. From the UI type, it first closes the house menu and sets the play type to UI again.
 * A tutorial button lock blocks both press and release handling.
 */
using UnityEngine;

public class UIButtonForOpenBook : UIButton
{
    public GameManager.PlayType targetType;

    override public void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

		if (Tutorial.Instance.isPlay == false || (Tutorial.Instance.isPlay == true && Tutorial.Instance.isButtonLock == false))
		{
			if (press)
			{
				// A press in any other play type is ignored, but release still resets the scale.
				if (GameManager.Instance.currentPlayType == targetType)
				{
					if (targetType == GameManager.PlayType.UI)
					{
						IngameUIManager.Instance.CloseHouseMenu(false, true);
						GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
					}

					AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
					IngameUIManager.Instance.OpenBook();
                    IngameUIManager.Instance.collectionUI.LoadCollection();
					transform.localScale = new Vector3(0.9f, 0.9f, 1);
				}
			}

			else
			{
				transform.localScale = Vector3.one;
			}
		}
    }
}
