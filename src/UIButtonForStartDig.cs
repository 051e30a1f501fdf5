using UnityEngine;

public class UIButtonForStartDig : UIButton
{
    public SleepEffectObject focusEffect;
    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.Home)
        {
            if (press)
            {
                // Leftover bonus coin effects are cleared before any run starts, tutorial or
                // normal.
                ObjectPool.Clear("@BonusCoinEffect");
                // In the tutorial the dig starts only once it is unlocked and ready. The tutorial
                // path does not count toward playCount and uses StartTutorialDig.
                if (Tutorial.Instance.isPlay)
                {
                    if (!Tutorial.Instance.isDigLock && Tutorial.Instance.isFirstReadyToDig)
                    {
                        AudioManager.Instance.PlaySFX(AudioManager.SFXType.StartDig);
                        // The state changes to Dig before the dig starts, so home-only buttons
                        // stop responding right away.
                        GameManager.Instance.currentPlayType = GameManager.PlayType.Dig;
                        // The fever button on the chosen side plays its open animation and the
                        // other side is hidden. Any other direction value leaves both as they are.
                        switch (UIButtonForFeverDirection.curDirectionOfButton)
                        {
                            case UIButtonForFeverDirection.FeverButtonDirection.Left:
                                CharacterManager.Instance.UIFeverLeft.animation.Play("OpenFeverButton");
                                CharacterManager.Instance.UIFeverRight.SetActive(false);
                                break;

                            case UIButtonForFeverDirection.FeverButtonDirection.Right:
                                CharacterManager.Instance.UIFeverRight.animation.Play("OpenFeverButton");
                                CharacterManager.Instance.UIFeverLeft.SetActive(false);
                                break;
                        }
                        CharacterManager.Instance.StartTutorialDig();
                        Tutorial.Instance.StopPointers();
                    }
                }
                else
                {
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.StartDig);
                    GameManager.Instance.currentPlayType = GameManager.PlayType.Dig;
                    // Only normal runs add to playCount.
                    GameManager.playCount++;


                    switch(UIButtonForFeverDirection.curDirectionOfButton)
                    {
                        case UIButtonForFeverDirection.FeverButtonDirection.Left:
                            CharacterManager.Instance.UIFeverLeft.animation.Play("OpenFeverButton");
                            CharacterManager.Instance.UIFeverRight.SetActive(false);
                            break;

                        case UIButtonForFeverDirection.FeverButtonDirection.Right:
                            CharacterManager.Instance.UIFeverRight.animation.Play("OpenFeverButton");
                            CharacterManager.Instance.UIFeverLeft.SetActive(false);
                            break;
                    }
                    CharacterManager.Instance.StartDig();
                }
            }
        }
    }
}
