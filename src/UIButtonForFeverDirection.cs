/*
 * Lets the player choose left or right for the fever button and highlights the chosen one among
 * its sibling buttons. The choice lives in the static curDirectionOfButton and in PlayerPrefs
 * under "FeverButton", defaulting to Right (1). The static list holds the component of every child
 * under the shared parent, and setButtonDirection repaints them all from the current choice.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonForFeverDirection : UIButton
{
    public enum FeverButtonDirection
    {
        Left,
        Right

    };

    /// <summary>
    /// Shared by all instances. A child without this component adds a null entry, which
    /// setButtonDirection skips.
    /// </summary>
    public static List<UIButtonForFeverDirection> feverDirectionList;


    public Sprite[] enableButtonSprite;
    public TextMesh statusText;
    public SpriteRenderer buttonImage;
    public FeverButtonDirection direction;
    public static FeverButtonDirection curDirectionOfButton;

    void Awake()
    {
        // Because the list is cleared first, each Awake re-reads the saved choice and rebuilds the
        // list from its own parent.
        if (feverDirectionList != null)
        {
            feverDirectionList.Clear();
        }

        if (feverDirectionList == null || feverDirectionList.Count == 0)
        {
            curDirectionOfButton = (FeverButtonDirection)PlayerPrefs.GetInt("FeverButton", 1);
            feverDirectionList = new List<UIButtonForFeverDirection>();

            Transform parent = this.transform.parent;
            for (int i = 0; i < parent.childCount; i++)
            {
                feverDirectionList.Add(parent.GetChild(i).GetComponent<UIButtonForFeverDirection>());
            }
        }

        
        setButtonDirection();
    }

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI || GameManager.Instance.currentPlayType == GameManager.PlayType.Main)
        {
            if (press)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                curDirectionOfButton = direction;
                // Stored as the enum's integer, Left 0 and Right 1, which matches the default read
                // in Awake.
                PlayerPrefs.SetInt("FeverButton", (int)direction);
                setButtonDirection();

                transform.localScale = new Vector3(0.9f, 0.9f, 1);
            }

            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }

    void setButtonDirection()
    {
        for (int i = 0; i < feverDirectionList.Count; i++)
        {
            if (feverDirectionList[i] != null)
            {
                if (curDirectionOfButton != feverDirectionList[i].direction)
                {
                    feverDirectionList[i].statusText.color = new Color(67f / 255, 61f / 255, 61f / 255);
                    // The button matching the current choice gets white text and sprite 0, and the
                    // others get a fixed RGB colour and sprite 1. This needs at least two sprites.
                    feverDirectionList[i].buttonImage.sprite = enableButtonSprite[1];
                }

                else
                {
                    feverDirectionList[i].statusText.color = Color.white;
                    feverDirectionList[i].buttonImage.sprite = enableButtonSprite[0];
                }
            }
        }
    }
}
