/*
 * Drives the fever gauge during digging: taps fill it, a full gauge arms fever, and the next tap
 * fires it. Each tap adds 0.05 to m_currentFeverLevel, shown as the x scale of currentFever. Past
 * the threshold the bar is pinned at 0.99, the sprite switches to fever[1] and feverEnabled is
 * set. Firing calls Set(true) then Set(false) on the first character, which runs Fever for the
 * character and pet, counts the fever for achievements and resets the gauge and sprite. The same
 * steps run from three places: player presses in OnPress, FeverGo, and Update when
 * CharacterManager.isGenie is set and genieHand's x crosses a threshold.
 */
using UnityEngine;

public class UIButtonForFeverMode : UIButton
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one reached through it.
    /// </summary>
    public static UIButtonForFeverMode Instance;
    public Transform parentObject;
    public SpriteRenderer feverButtonImage;
    public Sprite[] fever;
    public Transform currentFever;
    public Transform genieHand;

    /// <summary>
    /// Latch so that one stroke of genieHand counts as one tap. Update clears it when the hand
    /// moves back.
    /// </summary>
    private bool isGenieTouched = false;
    private bool feverEnabled = false;

    void Awake()
    {
        Instance = this;
        cachedCharacterObject = this.GetComponent<CharacterObject>();
    }

    /// <summary>
    /// Runs the same fill, arm and fire steps as a player tap, but skips the play-type, pause and
    /// tutorial checks.
    /// </summary>
    public void FeverGo()
    {
        if (feverEnabled == false)
        {
            // Example: from 0, the first 19 calls raise the level to about 0.95, and the 20th
            // finds it above 0.94 and arms fever instead of adding.
            if (m_currentFeverLevel <= 0.94f)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchFever);
                transform.localScale = new Vector3(0.8f, 0.8f, 1);
                m_currentFeverLevel += 0.05f;
                currentFever.transform.localScale = new Vector3(m_currentFeverLevel, 1, 1);
                isGenieTouched = true;
            }

            else
            {
                currentFever.transform.localScale = new Vector3(0.99f, 1, 1);
                feverButtonImage.sprite = this.fever[1];
                this.isFever = true;
                feverEnabled = true;
            }
        }

        else
        {
            AudioManager.Instance.PlaySFX(AudioManager.SFXType.ActiveFever);
            // Set(true) runs Fever. The Set(false) right after only restores the normal sprite and
            // flag; it does not call anything on the character.
            Set(true, CharacterManager.Instance.characters[0]);
            m_currentFeverLevel = 0;
            currentFever.transform.localScale = new Vector3(m_currentFeverLevel, 1, 1);
            Set(false, CharacterManager.Instance.characters[0]);
            isFever = false;
            feverEnabled = false;
        }
    }

    void Update()
    {
        // The gauge's parent is shown only while digging, and this is re-checked every frame.
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.Dig)
        {
            parentObject.gameObject.SetActive(true);
        }

        else
        {
            parentObject.gameObject.SetActive(false);

        }

        if (CharacterManager.Instance.isGenie)
        {
            // A hand x below -0.095 counts as a touch, and the latch lets it act once per stroke.
            if (genieHand.transform.localPosition.x < -0.095f)
            {
                if (feverEnabled == false)
                {
                    if (m_currentFeverLevel <= 0.94f)
                    {
                        if (isGenieTouched == false)
                        {
                            AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchFever);
                            transform.localScale = new Vector3(0.8f, 0.8f, 1);
                            m_currentFeverLevel += 0.05f;
                            currentFever.transform.localScale = new Vector3(m_currentFeverLevel, 1, 1);
                            isGenieTouched = true;
                        }
                        else
                        {
                            transform.localScale = Vector3.one;
                        }
                    }

                    else if (isGenieTouched == false)
                    {
                        currentFever.transform.localScale = new Vector3(0.99f, 1, 1);
                        feverButtonImage.sprite = this.fever[1];
                        this.isFever = true;
                        feverEnabled = true;
                        isGenieTouched = true;
                    }

                }

                else if (isGenieTouched == false)
                {
                    isGenieTouched = true;
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ActiveFever);
                    Set(true, CharacterManager.Instance.characters[0]);


                    m_currentFeverLevel = 0;
                    currentFever.transform.localScale = new Vector3(m_currentFeverLevel, 1, 1);
                    Set(false, CharacterManager.Instance.characters[0]);
                    isFever = false;
                    feverEnabled = false;
                }
            }

            else if (genieHand.transform.localPosition.x >= -0.094f)
            {
                // An x from -0.094 to -0.08 counts as the hand lifted: the scale is restored and
                // the latch clears. Positions just above -0.095 or above -0.08 change nothing.
                if (genieHand.transform.localPosition.x <= -0.08f)
                {
                    transform.localScale = Vector3.one;

                    isGenieTouched = false;

                }

            }


        }
    }



    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        // Presses count only while digging and not paused.
        if (GameManager.Instance.currentPlayType == GameManager.PlayType.Dig)
        {
            if (GameManager.Instance.isPaused == false)
            {
                // The tutorial check below lets taps through outside the tutorial. Inside it, taps
                // count only while the fever lock is off and the first fever has not finished.
                if (press)
                {
                    //tutorial
                    if (Tutorial.Instance.isPlay == false || (Tutorial.Instance.isFeverLock == false && Tutorial.Instance.isFirstFeverFinished == false))
                    {
                        AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchFever);
                        transform.localScale = new Vector3(0.8f, 0.8f, 1);
                        if (feverEnabled == true)
                        {
                            AudioManager.Instance.PlaySFX(AudioManager.SFXType.ActiveFever);
                            // Reports the first activation to the tutorial, once, on the first run
                            // (tutCount 0).
                            if (GameManager.tutCount == 0 && Tutorial.Instance.isFirstFeverActivated == false)
                            {
                                Tutorial.Instance.FirstFeverActivated();
                            }

                            if (Tutorial.Instance.isPlay == true && Tutorial.Instance.isFirstFeverFinished == false)
                            {
                                // In the tutorial, firing pauses play for the fever explanation,
                                // which UIButtonForOKButton later ends.
                                Tutorial.Instance.PauseForFeverExplain();
                            }

							Set(true, CharacterManager.Instance.characters[0]);
                            m_currentFeverLevel = 0;
                            currentFever.transform.localScale = new Vector3(m_currentFeverLevel, 1, 1);
                            Set(false, CharacterManager.Instance.characters[0]);
                            isFever = false;
                            feverEnabled = false;
                        }

                        else
                        {
                            if (m_currentFeverLevel <= 0.95f)
                            {
                                m_currentFeverLevel += 0.05f;
                                currentFever.transform.localScale = new Vector3(m_currentFeverLevel, 1, 1);
                            }

                            else
                            {
                                currentFever.transform.localScale = new Vector3(0.99f, 1, 1);
                                feverButtonImage.sprite = this.fever[1];
                                this.isFever = true;
                                feverEnabled = true;
                            }
                        }
                    }

                }
                else
                {
                    // The release branch restores the scale only while digging and not paused.
                    transform.localScale = new Vector3(1, 1, 1);
                }

            }
        }
    }

    /// <summary>
    /// Armed flag kept in step by Set. Fever reads the character's own isFever, not this field.
    /// </summary>
    bool isFever = false;

    private CharacterObject cachedCharacterObject;
    /// <summary>
    /// With true, caches the character and runs Fever. With false, only resets the sprite and flag.
    /// Callers in this class always pass characters[0].
    /// </summary>
    public void Set(bool isFever, CharacterObject co)
    {
        if (isFever)
        {
            // Replaces the component cached in Awake, so Fever acts on the character passed in.
            cachedCharacterObject = co;
            this.Fever();
            this.isFever = isFever;
        }
        else
        {
            feverButtonImage.sprite = this.fever[0];
            this.isFever = isFever;
        }
    }
    private float m_currentFeverLevel;
    public void Fever()
    {
		// Acts only if the first character is already flagged for fever. Otherwise Set(true)
		// changes nothing but this object's flag.
		if (CharacterManager.Instance.characters [0].isFever == true) {
			if (this.cachedCharacterObject == null || IngameUIManager.Instance == null)
			{
				return;
			}
            cachedCharacterObject.FeverMode(true);
           
             // A pet with Id 2 also fires its fever blocks.
             if (CharacterManager.Instance.pet != null && CharacterManager.Instance.pet.Id == 2)
            { 
                 CharacterManager.Instance.pet.FireFeverBlocks();
			}
            // Passes the character to IngameUIManager's fever button setter before the fever is
            // counted.
            IngameUIManager.Instance.SetFeverButton(false, cachedCharacterObject);
            CheckFeverCount();
		}
    }

    public void CheckFeverCount()
    {
        // Fevers during the tutorial are not counted.
        if(Tutorial.Instance.isPlay == false)
        {
			GameManager.feverCount++;
			// An achievement step fires only when the count equals 10, 25, 50 or 100 exactly, so
			// each milestone fires once as the counter passes it.
			switch (GameManager.feverCount)
			{
				case 10:
					GameCenterManager.Increment(GameCenterManager.AchievementName.Fevers10, 1);
					break;
				case 25:
					GameCenterManager.Increment(GameCenterManager.AchievementName.Fevers25, 1);
					break;
				case 50:
					GameCenterManager.Increment(GameCenterManager.AchievementName.Fevers50, 1);
					break;
				case 100:
					GameCenterManager.Increment(GameCenterManager.AchievementName.Fevers100, 1);
					break;
				default:
					break;
			}
		
        }
    }
    /// <summary>
    /// Empties the gauge and disarms fever without touching the sprite or isFever.
    /// </summary>
    public void Clear()
    {
        feverEnabled = false;
        m_currentFeverLevel = 0;
        currentFever.transform.localScale = new Vector3(m_currentFeverLevel, 1, 1);
    }
}
