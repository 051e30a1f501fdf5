/*
 * Ends whichever tutorial explanation is showing, in any play type. On the first run (tutCount 0),
 * it finishes the fever explanation and marks the first fever done, or ends the stamina tutorial
 * once the first sleep has happened. On later runs, it ends the quick tutorial until the first
 * floor is built, and the item tutorial after that.
 */
using UnityEngine;

public class UIButtonForOKButton : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        if (press)
        {
            AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);

            if (GameManager.tutCount == 0)
            {
                if (Tutorial.Instance.isFirstSleep == false)
                {
                    Tutorial.Instance.FeverExplained();
                    // Once this is set, the fever button ignores taps while the tutorial is still
                    // playing.
                    Tutorial.Instance.isFirstFeverFinished = true;
                }
                
                else if (Tutorial.Instance.isFirstSleep == true)
                {
                    Tutorial.Instance.EndStaminaTutorial();
                }
            }

            else
            {
                if (!Tutorial.Instance.isFirstBuiltFloor)
                {
                    Tutorial.Instance.EndQuickTutorial();
                }

                else
                {
                    Tutorial.Instance.EndItemTutorial();
                }
            }

            transform.localScale = new Vector3(0.9f, 0.9f, 1);
        }

        else
        {    
            transform.localScale = Vector3.one;
        }
    }
}
