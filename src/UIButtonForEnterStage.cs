/*
 * On press in the UI play type, starts the EnterStage coroutine by name on IngameUIManager, so it
 * runs on that manager and not on this button.
 */
using UnityEngine;

public class UIButtonForEnterStage : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        if (GameManager.Instance.currentPlayType == GameManager.PlayType.UI)
        {
            if (press)
            {
                IngameUIManager.Instance.StartCoroutine("EnterStage");
            }
        }
    }
}
