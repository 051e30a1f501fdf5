using UnityEngine;
using System.Collections;

public class UIButtonForQuit : UIButton
{


    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (press)
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            // The 0.2 s delay lets the pressed scale show before the app closes.
            StartCoroutine(delayQuit());
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }
    IEnumerator delayQuit() {
        yield return new WaitForSeconds(0.2f);
        // On platforms where Quit returns, the log line below still runs.
        Application.Quit();
        Debug.Log("Quit");
    }

}
