using UnityEngine;

public class UIButtonForStageReset : UIButton
{

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.Home)
        {
            if (press)
            {
                // Resets at once on press, with no confirmation or sound.
                GameManager.Instance.StageReset();
            }
        }
    }

}
