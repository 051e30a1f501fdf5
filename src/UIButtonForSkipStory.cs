using UnityEngine;

public class UIButtonForSkipStory : UIButton {

    public int episodeNumber = 0;

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (press)
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 1);
            // 0 skips the ending story, 1 the tutorial story, and 2 the end-screen story. Other
            // values only hide the button.
            switch (episodeNumber)
            {
                case 0:
                    UIEndScreen.instance.skipEndingStory();
                    break;
                case 1:
                    Tutorial.Instance.skipStory();
                    break;
                case 2:
                    UIEndScreen.instance.skipStory();
                    break;
            }
            // The button hides itself after one use, so it cannot be pressed twice.
            gameObject.SetActive(false);
        }
        else
        {
            transform.localScale = Vector3.one;
        }

    }

}
