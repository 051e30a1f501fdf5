/*
 * Starts play from the main screen. A press in the Main play type, once the splash is off, shows
 * the loading indicator, clears the start sprite, disables this component and asks Social to
 * authenticate. StartGame runs in the callback. It switches to Block play and builds the house for
 * the saved stage and floor. Next it refreshes the UI, theme, costume and pet, sets the stage
 * bonuses and stops the first three characters' animations. Finally it either starts the tutorial
 * or hides it, and hides the main screen.
 */
using UnityEngine;

public class UIButtonForGameStart : UIButton
{
    public Animation bg;
    public Animation title;
    public Animation startbtn;
    public Transform mainScreen;
    public SpriteRenderer spriteStart;

    private int m_stage = 0;
    private int m_floor = 0;

    void Awake()
    {
        UII18NLabel.NotifyAll();
    }

    void Start()
    {
        // Registers this button with GameManager so GameManager can reach it.
        GameManager.Instance.startButton = this;
    }

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        if (press)
        {
            if (GameManager.Instance.currentPlayType == GameManager.PlayType.Main && !IngameUIManager.Instance.isSplashOn)
            {

               
                    IngameUIManager.Instance.LoadingButton.SetActive(true);

                    spriteStart.sprite = null;

                    Social.localUser.Authenticate(
                        (bool success) =>
                        {
                            // Runs whether or not authentication succeeds, so play starts even
                            // without a signed-in user.
                            StartGame();
                        }
                    );

                    this.enabled = false;

            }
        }
    }

    public void StartGame()
	{
		GameCenterManager.Init ();
		#region stage unlock check
		GameManager.Instance.checkUnlocked();
		#endregion

		Resources.UnloadUnusedAssets();
		GameManager.Instance.currentPlayType = GameManager.PlayType.Block;

		IngameUIManager.Instance.gameEndMask.Stop();
		IngameUIManager.Instance.gameEndMask.Play("alphaOn2.0");


		AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
		m_stage = GameManager.stage;
		// stage is 1-based. Example: stage 3 reads stageFloors[2]; if that is 7, it builds floor 7
		// of house 3.
		m_floor = (int)GameManager.stageFloors[m_stage - 1];
		GameManager.Instance.SetFloor(m_floor);
		HouseManager.Instance.MakeHouse(m_stage, m_floor, false);
		UII18NLabel.NotifyAll();
		IngameUIManager.Instance.SetHouseMenu();
		ThemeManager.Instance.Set();
		IngameUIManager.Instance.SetStage();
		IngameUIManager.Instance.SetPanel();
		IngameUIManager.Instance.SetQuickButton();
		IngameUIManager.Instance.SetAdsText();
        GameManager.Instance.SetItemEffect();
		CharacterAnimation.Instance.SetCostume();
        PetManager.Instance.SetUIButton();
        PetManager.Instance.SetPet();
		IngameUIManager.Instance.isStartNext = true;
		for (int i = 0; i < GameManager.maxStages; i++)
		{
			if (GameManager.stageFloors[i] > 0)
			{
				// Stages beyond the length of stageBonus are skipped.
				if (i < IngameUIManager.Instance.stageBonus.Length)
					IngameUIManager.Instance.stageBonus[i].Set();
			}
		}
        // Stops characters 0 to 2, so characters must hold at least three entries.
        for (int i = 0; i < 3; i++)
        {
            CharacterManager.Instance.characters[i].cachedSpriteAnimation.Stop(CharacterAnimation.AnimationState.Stop);
        }

		// With tutCount below 1 the stage is reset and buttons are locked for the tutorial.
		// Otherwise the tutorial is marked as not playing and hidden.
		if (GameManager.tutCount < 1)
		{
			GameManager.Instance.StageReset();
			Tutorial.Instance.ButtonLock();
			
		}

		else
		{
			Tutorial.Instance.isPlay = false;
			Tutorial.Instance.gameObject.SetActive(false);
			
		}
		IngameUIManager.isMain = false;
		GameManager.Instance.StartCoroutine("HideMain");
		IngameUIManager.Instance.setDoubleImage();
	}
}
