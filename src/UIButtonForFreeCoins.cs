/*
 * On press, shows GameManager.placement's content if it exists and reports ready; otherwise it
 * shows an Android error dialog.
 */
using UnityEngine;

public class UIButtonForFreeCoins : UIButton
{
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        // The resting scale. A press shrinks the button to 90% of it and release returns to it, in
        // every play type.
        float restScale = 0.8152786f;
        
        if (press)
        {
            transform.localScale = new Vector3(restScale * 0.9f, restScale * 0.9f, 1);

            if (GameManager.placement != null && GameManager.placement.IsContentReady())
            {
                GameManager.placement.ShowContent();
            }
            else
            {
                AndroidMessage.Create("Error", "Tapjoy not available");
            }
        }

        else
        {
            transform.localScale = restScale * Vector3.one;
        }
    }
}
