/*
 * Runs the three-digger team and its optional pet through a dig day. StartDig or StartTutorialDig
 * lays the blocks and sets isStartDig, and Update then drives several flag-gated steps each frame.
 * _UpdateStartDigAnimation walks the team to the shaft. Dig picks the next block and either swaps
 * the matching digger to the front or times a hit, and _UpdateDig lands that hit.
 * _UpdateArrangeDirection, _UpdateCharacterArrangeMent and _UpdateMovePosition then move the team
 * one step and call Dig again. When the front digger's stamina runs out, Stop and Stop2 close the
 * day, fold its counts into GameManager, reset the team and report achievements.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Reached through the static Instance. In this class, characters and currentOrder are always
/// swapped together, so slot 0 is the digger who works on the next block.
/// </summary>
public class CharacterManager : ObjectBase
{
    /// <summary>
    /// Set in Awake, so Instance returns null until that has run.
    /// </summary>
    private static CharacterManager m_instance;

    /// <summary>
    /// Only one of the two fever buttons shows while digging. StartDig and StartTutorialDig choose
    /// it from UIButtonForFeverDirection.curDirectionOfButton.
    /// </summary>
    public GameObject UIFeverLeft;
    public GameObject UIFeverRight;
    /// <summary>
    /// GenieOn shows and animates these at dig start when isGenie is set, and Stop hides them
    /// again.
    /// </summary>
    public GameObject[] genieHand;

    /// <summary>
    /// Index 0 is the front digger, whose power breaks blocks and whose stamina is spent. Dig and
    /// Stop2 reorder this array.
    /// </summary>
    public CharacterObject[] characters;
    /// <summary>
    /// May be null; every use in this class checks for that first.
    /// </summary>
    public PetObject pet;
    public ArrangeType arrange = ArrangeType.Center;
    public CameraManager mainCam;

    /// <summary>
    /// currentOrder[k] is the block type number that characters[k] matches, and Dig compares
    /// currentOrder[0] with the front block's currentType. Stop2 sorts it back to {0, 1, 2}
    /// together with characters.
    /// </summary>
    public int[] currentOrder = { 0, 1, 2 };

    /// <summary>
    /// Heading of the next team move. _UpdateMovePosition turns it into an offset of marginX,
    /// marginY or startMarginY.
    /// </summary>
    public Direction moveDir = Direction.Down;
    /// <summary>
    /// Local position the team is put back to in Stop2.
    /// </summary>
    public Vector3 startPos = new Vector3(0.767f, -3.87f, 0f);
    public float arrangeSpeed = 3f;
    /// <summary>
    /// When true, _UpdateCharacterArrangeMent takes the diggers' current positions as the start of
    /// its blend on its next run.
    /// </summary>
    public bool isArrangeSetting = true;
    /// <summary>
    /// Fraction of a position-swap phase done per second, before shoesEffect; 0.5 makes one phase
    /// last two seconds. Stop2 also uses it in the Speed5 achievement test.
    /// </summary>
    public float changeSpeed = 0.5f;
    /// <summary>
    /// Multiplier on move, formation and swap speed; SetShoesEffect sets it to 1.2 or 1.
    /// </summary>
    public float shoesEffect = 1f;
    /// <summary>
    /// Same role as isArrangeSetting, for the start positions of a swap in
    /// _UpdateCharacterArrangeMent's sibling _UpdateChangeCharacterPosition.
    /// </summary>
    private bool isChangePositionSetting = true;

    /// <summary>
    /// Divided by 10 to give the per-second rate of the move and formation blends; 30 gives 3,
    /// about a third of a second per step.
    /// </summary>
    public int moveSpeed = 30;

    private float leftMax = -3.5f;
    private float rightMax = 0.85f;

    public Sprite[] sleepZ;

    public Sprite[] celebrateReady;
    public Sprite[] celebrateReadyHat;
    public Sprite[] celebrateReadyShoes;

    /// <summary>
    /// Blocks dug on this stage across days. StartDig loads it from GameManager.blockCounts, and
    /// Stop adds the day's breakBlockCount before writing it back.
    /// </summary>
    public int lastBlockCount;
    /// <summary>
    /// Line count of the last finished day, copied in Stop.
    /// </summary>
    public int lastLine = 0;

    public bool isPaused = false;

    public IngameUIManager m_IngameUIManager;
    public GameManager m_GameManager;

    /// <summary>
    /// Time.time at which GenieOn showed the genie hands.
    /// </summary>
    public float genieStartTime;
    public bool isGenie;

    /// <summary>
    /// Block the front digger is working on. Dig and SkipLines set it, and _UpdateDig hits it.
    /// </summary>
    private BlockObject currentBlock;
    /// <summary>
    /// Blocks still to drop past at the start of a day, loaded from the stage's saved count.
    /// SkipLines uses it up 14 at a time.
    /// </summary>
    private int skipCount;
    private float feverRate;
    /// <summary>
    /// True from StartDig until the walk-in sequence ends and the first Dig is called. While it is
    /// true, a finished move does not call Dig.
    /// </summary>
    private bool isStartDig;
    /// <summary>
    /// Step index within the walk-in or within a turn at a shaft edge; 0 means walking straight on.
    /// </summary>
    private int moveCount;
    /// <summary>
    /// Set with isMove when a move also changes formation, and cleared once the formation blend
    /// reaches 1.
    /// </summary>
    public bool isArrange;

    /// <summary>
    /// Start points of the formation blend and of a position swap, captured when the matching
    /// setting flag is set.
    /// </summary>
    private Vector3 baseCharacter1;
    private Vector3 baseCharacter2;
    private Vector3 baseCharacter3;
    private Vector3 basePet;
    private float m_deltaTimeForArrange;

    /// <summary>
    /// True while two diggers trade places. _UpdateChangeCharacterPosition runs only while this is
    /// set and no move is under way.
    /// </summary>
    private bool isChangePosition;
    /// <summary>
    /// Slot that traded with slot 0 in Dig. A value of 1 means a direct swap. A value of 2 means a
    /// two-phase swap through the middle spot, which becomes 3 for the second phase.
    /// </summary>
    private int changeOrder;
    private float m_deltaTimeForChangePosition;

    /// <summary>
    /// minX and maxX are the x limits at which _UpdateArrangeDirection starts a turn. marginX and
    /// marginY are the length of one step and the formation spacing, and startMarginY is the first
    /// drop of the walk-in.
    /// </summary>
    public float minX;
    public float maxX;
    public float minY;
    public float startMarginY;
    public float marginX;
    public float marginY;

    /// <summary>
    /// Team position at the start of the current move; _UpdateMovePosition blends from it by
    /// m_deltaTime.
    /// </summary>
    private Vector3 basePos;
    private float m_deltaTime;
    /// <summary>
    /// End point of the finished move, assigned once m_deltaTime reaches 1.
    /// </summary>
    private Vector3 targetPos;
    private bool isMove;

    /// <summary>
    /// Set by Dig when a hit is timed. _UpdateDig does nothing until it is set, and it is cleared
    /// once a block breaks or the team stops.
    /// </summary>
    private bool isNextDig;
    /// <summary>
    /// Seconds the front digger waits before each hit. Dig computes it from speed, and _UpdateDig
    /// compares it with the time since digStartTime.
    /// </summary>
    public float digDelayTime;
    public float setDelayTime;
    private float digStartTime;

    /// <summary>
    /// Counts for the current day only. Stop and Stop2 add them into GameManager totals and then
    /// clear them.
    /// </summary>
    public int breakBlockCount;
    public int breakLineCount;
    public int breakMonsterCount;
    public int breakBoxCount;

    /// <summary>
    /// Set after a block breaks, so that _UpdateArrangeDirection picks the next heading and starts
    /// the move on the following frame.
    /// </summary>
    public bool isArrangeDirection;
    /// <summary>
    /// Turns on the idle wandering and speech between days. Stop2 sets it and HideSpeechBubble
    /// clears it.
    /// </summary>
    public bool isMoveAround;
    private float moveDeltaTime;
    private float speechStartTime;
    private float speechDeltaTime;

    /// <summary>
    /// Speech lines keyed by stage number, filled by setSpeechTexts.
    /// </summary>
    private Dictionary<int, List<SpeechText>> m_speechDictionary;

    public static CharacterManager Instance
    {
        get
        {
            return m_instance;
        }
    }
 

    /// <summary>
    /// Registers the instance, then starts wake to fetch the two managers.
    /// </summary>
    void Awake()
    {
        m_instance = this;      
        StartCoroutine("wake");
    }

    /// <summary>
    /// Waits one second before caching the UI and game managers. Code in this class that uses
    /// m_IngameUIManager or m_GameManager depends on that having happened.
    /// </summary>
    IEnumerator wake()
    {
        yield return new WaitForSeconds(1f);
        m_IngameUIManager = IngameUIManager.Instance;
        m_GameManager = GameManager.Instance;
    }

    /// <summary>
    /// First half of ending a day, started once the front digger runs out of stamina. It saves the
    /// stage's block count, stops the dig animations and closes the fever buttons. After 1.5
    /// seconds it hands over to Stop2 or to the gold help panel.
    /// </summary>
    IEnumerator Stop()
    {
        m_GameManager.currentPlayType = GameManager.PlayType.Block;
        if (Tutorial.Instance.isPlay)
        {
            GameManager.tutCount += 1;
        }

        // lastBlockCount now holds every block dug on this stage. Example: 30 saved plus 12 today
        // gives 42, which StartDig reloads from blockCounts on the next day.
        lastLine = breakLineCount;
        lastBlockCount += breakBlockCount;

        // stage is 1-based, so stage 1 writes slot 0.
        GameManager.blockCounts[GameManager.stage - 1] = lastBlockCount;

        for(int i = 0; i < 3; i++)
        {
            characters[i].characterImage.animation.Stop("DigMove");
            characters[i].characterImage.cachedTransform.eulerAngles = new Vector3(0f, 0f, 0f);
        }

        for(int i = 0; i < genieHand.Length; i++)
        {
            genieHand[i].SetActive(false);
            genieHand[i].animation.Stop("FeverClick");
        }

        UIFeverLeft.animation.Play("CloseFeverButton");
        UIFeverRight.animation.Play("CloseFeverButton");

        // The front digger, the one that ran out, sleeps while the other two look on.
        characters[0].cachedSpriteAnimation.Play(CharacterAnimation.AnimationState.Sleep);
        characters[1].cachedSpriteAnimation.Play(CharacterAnimation.AnimationState.Look);
        characters[2].cachedSpriteAnimation.Play(CharacterAnimation.AnimationState.Look);
        // The sleep effect takes the sleeping digger's local x and y, with a fixed z.
        characters[0].sleepEffect.transform.localPosition = new Vector3(characters[0].transform.localPosition.x, characters[0].transform.localPosition.y, 0.09f);
        characters[0].sleepEffect.animation.Play("SleepEffect");
        
        m_IngameUIManager.SetLine(0, false);
        yield return new WaitForSeconds(1.5f);

        // When Util.Rand(0, 10) returns more than 9 outside the tutorial, the gold help panel
        // opens and Stop2 is not started here. StartStopCoroutine can start it later.
        if(Util.Rand(0, 10) > 9 && !Tutorial.Instance.isPlay)
        {
            m_IngameUIManager.OpenGoldHelpInfo(false);
        }
        else
        {
            StartCoroutine("Stop2");
        }
    }

    /// <summary>
    /// Second half of ending a day. Under a fade it resets the team, blocks and camera, advances
    /// the day, folds today's counts into GameManager and saves. It may then open the ad reward
    /// panel, fade back in, walk the team in and report achievements.
    /// </summary>
    IEnumerator Stop2()
    {
        UIButtonForFeverMode.Instance.Clear();

        // Only the right fever button is deactivated here; Stop already played the closing
        // animation on both.
        UIFeverRight.gameObject.SetActive(false);
        characters[0].sleepEffect.animation.Stop("SleepEffect");
        m_IngameUIManager.gameEndMask.Stop();
        m_IngameUIManager.gameEndMask.Play("QuickFadeIn");
        // The resets below happen under the 0.5-second QuickFadeIn of gameEndMask.
        yield return new WaitForSeconds(0.5f);

        m_IngameUIManager.ShowStageButton();
        m_IngameUIManager.ShowQuickButton();
        m_IngameUIManager.ShowAchievement();
        m_IngameUIManager.ShowBonusCoinStore();
        m_IngameUIManager.ShowSettings();
        m_IngameUIManager.ShowShop();
        m_IngameUIManager.HidePause();
        m_IngameUIManager.SetFeverButton(false);

        characters[0].Reset();
        characters[1].Reset();
        characters[2].Reset();

        for (int i = 0; i < 3; i++)
        {
            characters[i].gameObject.SetActive(false);
            characters[i].cachedSpriteAnimation.Stop(CharacterAnimation.AnimationState.Stop);
        }

        m_IngameUIManager.HideCharacterStaminas();
        m_IngameUIManager.sleepEffect.Reset();
        m_IngameUIManager.SetLine(0, false);

        // Spawned items and all block layers are cleared, so StartDig's SetBlock calls start the
        // next day fresh.
        CrystalManager.Instance.Clear();
        BonusManager.Instance.Clear();
        CoinManager.Instance.Clear();

        BlockManager.Instance.Clear();
        GroundBlockManager.Instance.Clear();
        BackBlockManager.Instance.Clear();
        SideBlockManager.Instance.Clear();

        // The team goes back to startPos and the camera to its normal state before the walk-in.
        cachedTransform.localPosition = startPos;
        CameraManager.Instance.SetState(CameraManager.CameraState.Normal);

        // This is the list Dig reads the front block from.
        BlockManager.Instance.currentBlockList.Clear();

        moveDir = Direction.Down;
        arrange = ArrangeType.Center;

        // Puts each digger back in the slot of its own type: for each slot i, the loop finds the j
        // holding type i and swaps both arrays. Example: with {2, 0, 1}, i = 0 swaps with j = 1 to
        // give {0, 2, 1}. Then i = 1 swaps with j = 2 to give {0, 1, 2}, and i = 2 finds j equal
        // to i and leaves it.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (currentOrder[j] == i && j != i)
                {
                    CharacterObject temp = characters[j];
                    characters[j] = characters[i];
                    characters[i] = temp;

                    int order = currentOrder[j];
                    currentOrder[j] = currentOrder[i];
                    currentOrder[i] = order;

                    break;
                }
            }
        }

        m_IngameUIManager.SetFeverButton(false);

        // Reset runs again now that each slot holds a different digger.
        characters[0].Reset();
        characters[1].Reset();
        characters[2].Reset();

        // Fixed formation offsets, the same ones StartDig uses: slot 0 at +0.768, slot 1 at the
        // centre and slot 2 at -0.768.
        characters[0].cachedTransform.localPosition = new Vector3(0.768f, 0f, 0f);
        characters[1].cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
        characters[2].cachedTransform.localPosition = new Vector3(-0.768f, 0f, 0f);

        characters[0].characterImage.cachedTransform.localScale = Vector3.one;
        characters[1].characterImage.cachedTransform.localScale = Vector3.one;
        characters[2].characterImage.cachedTransform.localScale = Vector3.one;

        // moveCount goes back to 0 so the next walk-in sequence starts at its first step.
        moveCount = 0;

        // Each finished dig counts as one in-game day, and the day text shows the new number.
        GameManager.day += 1;
        m_IngameUIManager.ShowDayText();
        m_IngameUIManager.dayText.Set(GameManager.day);

        // Totals are added before the day counters are cleared and before SaveData, so the saved
        // data includes today's lines and boxes.
        GameManager.breakLine += breakLineCount;
        GameManager.breakBox += breakBoxCount;

        breakLineCount = 0;

        breakBlockCount = 0;

        breakMonsterCount = 0;
        breakBoxCount = 0;

        m_GameManager.SaveData();
        bool isAd = false;
        if (!Tutorial.Instance.isPlay)
		{
            // The ad panel opens only when an ad source is ready and playCount is a multiple of 3.
            // Its reward text comes from AdRewardCalc.
            if (Advertisement.IsReady("endGame") || Vungle.isAdvertAvailable())
			{
				if (GameManager.playCount % 3 == 0)
				{
					isAd = true;
                    m_IngameUIManager.adRewardText.text = GameManager.ChangeCoin((int)AdRewardCalc());
					m_IngameUIManager.blackScreen.SetActive(true);
					m_IngameUIManager.adUI.animation.Play("AdUIOpen");
				}
			}

			if (!m_GameManager.isAdRemoved)
			{
				m_GameManager.ShowBanner(true);
			}
			CameraManager.Instance.cachedTransform.localPosition = new Vector3(0f, -5.1f, 0f);
			
			// Outside the tutorial, a review prompt also shows when playCount is a multiple of 8.
			if (GameManager.playCount % 8 == 0)
			{
				m_IngameUIManager.showReview();
			}
		}
		else
		{
			CameraManager.Instance.cachedTransform.localPosition = new Vector3(0f, -5.1f, 0f);
		}

        IngameUIManager.Instance.sunRise.Play("SunRise");

		m_IngameUIManager.SetItem();

		m_IngameUIManager.gameEndMask.Stop();
		m_IngameUIManager.gameEndMask.Play("QuickFadeOut");

        for (int i = 0; i < 3; i++)
        {
            characters[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].characterImage.animation.Play("WalkIn");
        }

        animation.Play("CharacterWalkIn");
        // After the one-second walk-in, each image's WalkIn tilt is removed by zeroing its
        // rotation.
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].characterImage.animation.Stop("WalkIn");
            characters[i].characterImage.transform.eulerAngles = Vector3.zero;
        }

        // In the tutorial only tutCount 1, raised in Stop, has a next step; any other count just
        // logs.
        if (Tutorial.Instance.isPlay)
        {
            Tutorial.Instance.BlockAll();

            switch (GameManager.tutCount)
            {
                case 1:
                    Tutorial.Instance.PlayUpgradeTutorial();
                    break;

                default:
                    EditorDebug.Log("Invalid tutorial count: " + GameManager.tutCount);
                    break;
            }
        }

        m_IngameUIManager.isDeathTip = false;

        // Play type becomes UI while the reward panel or the ad panel is open, and Home otherwise.
        if(m_IngameUIManager.isReward || isAd)
        {
            m_GameManager.currentPlayType = GameManager.PlayType.UI;
        }
        else
        {
            m_GameManager.currentPlayType = GameManager.PlayType.Home;
        }

        AudioManager.Instance.Play(true);
        // Idle wandering and speech start again now that the team is home.
        isMoveAround = true;

        // Checks every achievement index below EndofIndex and reports each whose threshold is met,
        // with an increment of 1, so met thresholds are reported again at the end of every day.
        // The line achievements have no test here; _UpdateDig reports them when breakLineCount
        // reaches 10, 20, 30, 40 or 50.
        for(int i = 0; i < (int)GameCenterManager.AchievementName.EndofIndex; i ++)
		{
            switch (i)
            {
                case (int)GameCenterManager.AchievementName.Blocks10:
                    if (GameManager.breakBlock >= 10)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks10, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Blocks50:
                    if (GameManager.breakBlock >= 50)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks50, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Blocks100:
                    if (GameManager.breakBlock >= 100)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks100, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Blocks500:
                    if (GameManager.breakBlock >= 500)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks500, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Blocks1000:
                    if (GameManager.breakBlock >= 1000)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks1000, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.TheDigger:
                    if (GameManager.digCount >= 100)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.TheDigger, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Fevers10:
                    if (GameManager.feverCount >= 10)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Fevers10, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Fevers25:
                    if (GameManager.feverCount >= 25)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Fevers25, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Fevers50:
                    if (GameManager.feverCount >= 50)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Fevers50, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Fevers100:
                    if (GameManager.feverCount >= 100)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Fevers100, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Hurdles10:
                    if (GameManager.breakMonster >= 10)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Hurdles10, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Hurdles25:
                    if (GameManager.breakMonster >= 25)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Hurdles25, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Hurdles50:
                    if (GameManager.breakMonster >= 50)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Hurdles50, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Hurdles100:
                    if (GameManager.breakMonster >= 100)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Hurdles100, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Hurdles500:
                    if (GameManager.breakMonster >= 500)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Hurdles500, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Stamina10:
                    // Every digger must have the stat at 10 or more.
                    if (characters[0].info.stamina >= 10f && characters[1].info.stamina >= 10f && characters[2].info.stamina >= 10f)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Stamina10, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Power10:
                    if (characters[0].info.power >= 10f && characters[1].info.power >= 10f && characters[2].info.power >= 10f)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Power10, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Speed5:
                    // Example: changeSpeed 6.0 gives (60 - 35) / 5 = 5 and moveSpeed 34 gives 34 -
                    // 29 = 5, which passes. The default changeSpeed 0.5 gives (5 - 35) / 5 = -6.
                    if (((int)(changeSpeed * 10f) - 35) / 5 >= 5 && (moveSpeed - 29) >= 5)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Speed5, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.FirstUpgrade:
                    if (GameManager.stageFloors[0] >= 1)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.FirstUpgrade, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.FirstBuild:
                    if (GameManager.stageFloors[0] >= 1)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.FirstBuild, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Lines10:
                    continue;

                case (int)GameCenterManager.AchievementName.Lines20:
                    continue;

                case (int)GameCenterManager.AchievementName.Lines30:
                    continue;

                case (int)GameCenterManager.AchievementName.Lines40:
                    continue;

                case (int)GameCenterManager.AchievementName.Lines50:
                    continue;

                case (int)GameCenterManager.AchievementName.SuperHelmet:
                    if (GameManager.unlockedStage >= 1)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.SuperHelmet, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.SuperBoots:
                    if (GameManager.unlockedStage >= 3)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.SuperBoots, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.GenieHand:
                    if (GameManager.unlockedStage >= 2)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.GenieHand, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Princess:
                    if (GameManager.unlockedStage >= 4)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Princess, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.RingOfPrincess:
                    if (GameManager.unlockedStage >= 4)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.RingOfPrincess, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.EyeOfLa:
                    if (GameManager.unlockedStage >= 5)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.EyeOfLa, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.SwordOfGladiator:
                    if (GameManager.unlockedStage >= 6)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.SwordOfGladiator, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.OperaHouse:
                    if (GameManager.unlockedStage >= 7)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.OperaHouse, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.EiffelTower:
                    if (GameManager.unlockedStage >= 8)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.EiffelTower, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Merlion:
                    if (GameManager.unlockedStage >= 9)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Merlion, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.StatueOfLiberty:
                    // This one is met on the last stage rather than by an unlock count.
                    if (GameManager.stage >= GameManager.maxStages)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.StatueOfLiberty, 1);
                    continue;

                case (int)GameCenterManager.AchievementName.Tutorial:
                    if (GameManager.stageFloors[0] >= 1)
                        GameCenterManager.Increment(GameCenterManager.AchievementName.Tutorial, 1);
                    continue;

                default:
                    continue;
            }
        }
	}

	/// <summary>
	/// Sums a reward over each digger's power and stamina. Each stat s gives r = s^2.5 * 5, and
	/// while s is below 100 it adds r plus (1 - s/100) of r. Example: power 10 gives r ≈ 1581.1 and
	/// adds 1581.1 * 1.9 ≈ 3004.2. A stat of 100 or more adds r alone, and a stat of 0 adds
	/// nothing.
	/// </summary>
	public float AdRewardCalc()
	{
		float reward = 0f;

		for (int i = 0; i < characters.Length; i++)
		{
			float currentPower = characters[i].info.power;
			float r = Mathf.Pow(currentPower, 2.5f) * 5f;
			if (currentPower < 100f)
			{
				reward += r + (1f - currentPower / 100f) * r;
			}
			else
			{
				reward += r;
			}

			float currentStamina = characters[i].info.stamina;
			float r2 = Mathf.Pow(currentStamina, 2.5f) * 5f;
			if (currentStamina < 100f)
			{
				reward += r2 + (1f - currentStamina / 100f) * r2;
			}
			else
			{
				reward += r2;
			}
		}
		return reward;
	}

    /// <summary>
    /// Public entry that starts Stop2 by name, since Stop may leave it unstarted.
    /// </summary>
    public void StartStopCoroutine()
    {
        StartCoroutine("Stop2");
    }

    /// <summary>
    /// Tutorial version of StartDig. It locks tutorial input, lays tutorial block set 0 instead of
    /// the normal blocks and starts the same walk-in through isStartDig. It does not move the
    /// diggers to fixed slots, hide speech, show Pause, clear isPaused or start the genie.
    /// </summary>
    public void StartTutorialDig()
    {
        Tutorial.Instance.digSign.focusEffect.animation.Stop();
        Tutorial.Instance.digSign.focusEffect.animation.Play("RemoveFocus");

        Tutorial.Instance.ButtonLock();
        Tutorial.Instance.HurdleLock();

        characters[0].Reset();
        characters[1].Reset();
        characters[2].Reset();

        // blockCounts is indexed by stage - 1, and skipCount starts equal to the saved count.
        lastBlockCount = (int)GameManager.blockCounts[GameManager.stage - 1];
        skipCount = lastBlockCount;

        BlockManager.Instance.SetTutorialBlock(0);
        GroundBlockManager.Instance.SetBlock();
        BackBlockManager.Instance.SetBlock();
        SideBlockManager.Instance.SetBlock();

        for (int i = 0; i < 3; i++)
        {
            characters[i].characterImage.animation.Play("DigMove");
        }

        m_IngameUIManager.DisplayCharacterStaminas();
        m_IngameUIManager.HideStageButton();
        m_IngameUIManager.HideQuickButton();
        m_IngameUIManager.HideItem();
        m_IngameUIManager.HideItemInfo();
        m_IngameUIManager.HideDayText();
        m_IngameUIManager.HideSettings();
        m_IngameUIManager.HideBonusCoinStore();
        m_IngameUIManager.HideAchievement();
        m_IngameUIManager.HideShop();
        m_IngameUIManager.HideDayText();

        isStartDig = true;
        CameraManager.Instance.SetState(CameraManager.CameraState.DigStart);

        // Only the button on the chosen side is shown; if neither case matches, both keep their
        // current state.
        switch (UIButtonForFeverDirection.curDirectionOfButton)
        {
            case UIButtonForFeverDirection.FeverButtonDirection.Left:
                UIFeverLeft.SetActive(true);
                UIFeverRight.SetActive(false);
                break;
            case UIButtonForFeverDirection.FeverButtonDirection.Right:
                UIFeverRight.SetActive(true);
                UIFeverLeft.SetActive(false);
                break;
        }

        Tutorial.Instance.digPointer.gameObject.SetActive(false);

        // Data is saved at the start of the dig as well as at its end.
        m_GameManager.SaveData();
    }

    /// <summary>
    /// Ends the idle behaviour for the dig by clearing isMoveAround, which stops wandering and
    /// speech. It hides each bubble, stops every image animation and resets rotation and facing.
    /// </summary>
    public void HideSpeechBubble()
    {
        isMoveAround = false;

        for (int i = 0; i < 3; i++)
        {
            characters[i].speechBubble.SetActive(false);
            characters[i].characterImage.animation.Stop();
            characters[i].characterImage.cachedTransform.eulerAngles = Vector3.zero;
            characters[i].characterImage.cachedTransform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Starts a normal dig day. The diggers go to fixed slots and the day's blocks are laid with
    /// the stage's saved count loaded into skipCount. isStartDig then hands control to
    /// _UpdateStartDigAnimation on the following frames.
    /// </summary>
    public void StartDig()
    {
        // digCount counts every started dig, and TheDigger is reported on each start once it
        // reaches 100.
        GameManager.digCount += 1;
        if(GameManager.digCount >= 100)
        {
            GameCenterManager.Increment(GameCenterManager.AchievementName.TheDigger, 1);
        }

        m_GameManager.ShowBanner(false);

        // A tutCount below 3 stops any tutorial pointers still showing.
        if (GameManager.tutCount < 3)
        {
            Tutorial.Instance.StopPointers();
        }

        AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.startGame);

        characters[0].cachedTransform.localPosition = new Vector3(0.768f, 0f, 0f);
        characters[1].cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
        characters[2].cachedTransform.localPosition = new Vector3(-0.768f, 0f, 0f);
        if(pet != null)
            pet.cachedTransform.localPosition = new Vector3(-1.536f, 0.16f, 0f);

        characters[0].Reset();
        characters[1].Reset();
        characters[2].Reset();

        // Called after the slots are set, so the images' scale and rotation are reset as well.
        HideSpeechBubble();

        lastBlockCount = (int)GameManager.blockCounts[GameManager.stage - 1];
        skipCount = lastBlockCount;

        BlockManager.Instance.SetBlock();
        GroundBlockManager.Instance.SetBlock();
        BackBlockManager.Instance.SetBlock();
        SideBlockManager.Instance.SetBlock();

        for (int i = 0; i < 3; i++)
        {
            characters[i].characterImage.animation.Play("DigMove");
        }

        m_IngameUIManager.DisplayCharacterStaminas();
        m_IngameUIManager.HideStageButton();
        m_IngameUIManager.HideQuickButton();
        m_IngameUIManager.HideItem();
        m_IngameUIManager.HideItemInfo();
        m_IngameUIManager.HideDayText();
        m_IngameUIManager.HideSettings();
        m_IngameUIManager.HideBonusCoinStore();
        m_IngameUIManager.HideAchievement();
        m_IngameUIManager.HideShop();
        m_IngameUIManager.ShowPause();

        isStartDig = true;

        CameraManager.Instance.SetState(CameraManager.CameraState.DigStart);

        switch (UIButtonForFeverDirection.curDirectionOfButton)
        {
            case UIButtonForFeverDirection.FeverButtonDirection.Left:
                UIFeverLeft.SetActive(true);
                UIFeverRight.SetActive(false);
                break;
            case UIButtonForFeverDirection.FeverButtonDirection.Right:
                UIFeverRight.SetActive(true);
                UIFeverLeft.SetActive(false);
                break;
        }

        // Dig returns at once while isPaused is set, so a pause left from the tutorial or an
        // earlier call is cleared here.
        isPaused = false;

        m_GameManager.SaveData();
        // The genie hands appear only when SetGenieEffect has set isGenie.
        if(isGenie)
        {
            StartCoroutine("GenieOn");
        }
    }

    /// <summary>
    /// Shows and animates every genie hand 0.3 seconds after the dig starts, then records the time.
    /// </summary>
    IEnumerator GenieOn()
    {
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < genieHand.Length; i++)
        {
            genieHand[i].gameObject.SetActive(true);
            genieHand[i].animation.Play("FeverClick");
        }

        genieStartTime = Time.time;
    }

    /// <summary>
    /// Started by CameraManager when the stage's saved block count is above 28. Each day lays the
    /// shaft from the top again, so this drops the team past the skipCount blocks dug on earlier days.
    /// It skips two rows (14 blocks) at a time, the period of the snaking shaft, so the team keeps its
    /// heading and formation, and _UpdateDig's row test (breakBlockCount + 3) % 7 stays in step.
    /// Skipped blocks are not counted as broken today, so blockCounts does not count them twice.
    /// </summary>
    IEnumerator SkipLines()
    {
        // The camera follows the team down from here, so the Wait state does not start this again.
        CameraManager.Instance.SetState(CameraManager.CameraState.Digging);
        // This is BlockManager's own list object, so removing from it here also removes from the
        // list Dig reads.
        List<BlockObject> blocks = BlockManager.Instance.currentBlockList;
        int line = 0;
        // Any remainder of 0 to 13 stays in skipCount. Example: a saved count of 30 makes two
        // passes (30 to 16 to 2) and drops four rows.
        while (skipCount >= 14)
        {
            skipCount -= 14;
            for (int i = 0; i < 14; i++)
            {
                // Each removed block is deactivated so it leaves the scene as well as the list;
                // each pass needs at least 14 blocks in the list.
                blocks[0].SetState(ObjectState.Inactive);
                blocks.RemoveAt(0);
            }

            // Two rows are laid below, as _UpdateDig lays them, with an extra side block every fifth.
            for (int i = 0; i < 2; i++)
            {
                BlockManager.Instance.NextBlockLine();
                GroundBlockManager.Instance.NextBlock();
                BackBlockManager.Instance.NextBlock();
                SideBlockManager.Instance.NextBlock();
                // line counts rows laid here from 0, so rows 0, 5, 10 and so on get the extra side
                // block.
                if (line % 5 == 0)
                {
                    SideBlockManager.Instance.NextBlock();
                }
                line++;
            }

            // Two rows down; basePos moves too, so a move in progress ends on the shifted spot.
            Vector3 down = new Vector3(0f, -2f * marginY, 0f);
            cachedTransform.localPosition += down;
            basePos += down;

            // A hit already timed for the old front block starts over on the new one, which may
            // need another digger in front.
            currentBlock = blocks[0];
            if (isNextDig)
            {
                isNextDig = false;
                Dig();
            }
            // One 14-block step is taken per frame.
            yield return null;
        }
    }

    /// <summary>
    /// Sets isGenie from unlockedStages[1]; StartDig reads it to decide whether to start GenieOn.
    /// </summary>
    public void SetGenieEffect()
    {
        if(GameManager.unlockedStages[1])
        {
            isGenie = true;           
        }
        else
        {
            isGenie = false;
        }
    }

    /// <summary>
    /// Starts work on the front block. If the block's type is 0 to 2 and is not the front digger's,
    /// the matching digger swaps into slot 0 and a position swap starts;
    /// _UpdateChangeCharacterPosition calls Dig again when it ends. Otherwise the next hit is timed
    /// for _UpdateDig. Returns at once while paused; BlockManager's list must not be empty.
    /// </summary>
    public void Dig()
    {
        if (isPaused)
        {
            return;
        }

        currentBlock = BlockManager.Instance.currentBlockList[0];

        // 다른 등급의 블록인 경우 위치 스위치
        if (currentOrder[0] != (int)currentBlock.currentType && (int)currentBlock.currentType < 3)
        {
            // Finds the slot whose type matches, and changeOrder records it for the swap
            // animation. Example: with {0, 1, 2} and a type 2 block, slots 0 and 2 swap to give
            // {2, 1, 0}, and changeOrder becomes 2.
            for (int i = 1; i < currentOrder.Length; i++)
            {
                if (currentOrder[i] == (int)currentBlock.currentType)
                {
                    CharacterObject temp = characters[0];
                    characters[0] = characters[i];
                    characters[i] = temp;

                    int order = currentOrder[0];
                    currentOrder[0] = currentOrder[i];
                    currentOrder[i] = order;

                    changeOrder = i;
                }
            }

            isChangePosition = true;
            isChangePositionSetting = true;

            // DigMove stops for every digger during the swap; the digger moving back restarts it
            // in the swap setup.
            for (int i = 0; i < characters.Length; i++)
            {
                characters[i].characterImage.animation.Stop("DigMove");
                characters[i].characterImage.transform.eulerAngles = Vector3.zero;
            }
        }
        else
        {
            // 몬스터인지 체크
            if(currentBlock.currentType == BlockManager.BlockType.DeadHurdle)
            {
                // A DeadHurdle is hit with no wait and no digging animation.
                digDelayTime = 0f;
            }
            else
            {
                // Blocks whose number leaves 1 when divided by 7 get the downward digging
                // animation.
                if (currentBlock.number % 7 == 1)
                {
                    characters[0].cachedSpriteAnimation.Play(CharacterAnimation.AnimationState.DownDigging);
                }
                else
                {
                    characters[0].cachedSpriteAnimation.Play(CharacterAnimation.AnimationState.Digging);
                }
                // Example: speed 30 gives 1 - 0.3 = 0.7 seconds, and speed 100 gives no wait.
                digDelayTime = 1f - characters[0].info.speed * 0.01f;
            }
            
            digStartTime = Time.time;
            isNextDig = true;
        }
    }

    /// <summary>
    /// Each step is gated by its own flags. Direction is chosen before the formation blend and the
    /// move in the same frame, so a heading picked after a break starts moving in that frame. The
    /// swap step waits until no move is running.
    /// </summary>
    private void Update()
    {
        _UpdateArrangeDirection();
        _UpdateCharacterArrangeMent();
        _UpdateStartDigAnimation();

        _UpdateChangeCharacterPosition();
        _UpdateMovePosition();
        _UpdateDig();
        _UpdateMoveAround();
        _UpdateSpeechBubble();
    }

    /// <summary>
    /// Walk-in sequence at the start of a day. Whenever no move is running, it takes the next
    /// heading and formation from moveCount and starts one move: Right/Center, Right/TopRight,
    /// StartDown/Right, Down/BottomRight, then Left/BottomRightRight. At moveCount 5 it sets
    /// Left/Center, calls Dig for the first block and clears isStartDig.
    /// </summary>
    private void _UpdateStartDigAnimation()
    {
        if (!isStartDig || isMove)
        {
            return;
        }

        // basePos is taken before each step, so every step begins where the last one ended.
        basePos = cachedTransform.localPosition;
        switch (moveCount)
        {
            case 0:
                moveDir = Direction.Right;
                arrange = ArrangeType.Center;
                break;
            case 1:
                moveDir = Direction.Right;
                arrange = ArrangeType.TopRight;
                break;
            case 2:
                moveDir = Direction.StartDown;
                arrange = ArrangeType.Right;
                break;
            case 3:
                moveDir = Direction.Down;
                arrange = ArrangeType.BottomRight;
                break;
            case 4:
                moveDir = Direction.Left;
                arrange = ArrangeType.BottomRightRight;
                break;
            case 5:
                moveDir = Direction.Left;
                arrange = ArrangeType.Center;
                break;
        }
        if(moveCount >= 5)
        {
            Dig();
            isStartDig = false;
        }
        else
        {
            isMove = true;
            isArrange = true;
            isArrangeSetting = true;
            moveCount += 1;
        }
    }

    /// <summary>
    /// Blends each digger and the pet from where they stood when isArrangeSetting was last set
    /// toward the offsets for arrange and moveDir. It runs at the same rate as the team move and
    /// only while a move is running. Facing flips at once, by setting an image's scale x to -1.
    /// </summary>
    private void _UpdateCharacterArrangeMent()
    {
        if (!isArrange || !isMove)
        {
            return;
        }

        if (isArrangeSetting)
        {
            isArrangeSetting = false;

            m_deltaTimeForArrange = 0f;
            baseCharacter1 = characters[0].cachedTransform.localPosition;
            baseCharacter2 = characters[1].cachedTransform.localPosition;
            baseCharacter3 = characters[2].cachedTransform.localPosition;
            if(pet != null)
            basePet = pet.cachedTransform.localPosition;
        }

        // Offsets for slots 0, 1 and 2 and the pet. An unlisted ArrangeType, or Center with a Down
        // or StartDown heading, blends everyone toward zero.
        Vector3 targetHeroScript = Vector3.zero;
        Vector3 targetWizScript = Vector3.zero;
        Vector3 targetBarScript = Vector3.zero;
        Vector3 targetPet = Vector3.zero;

        Vector3 characterScale1 = Vector3.one, characterScale2 = Vector3.one, characterScale3 = Vector3.one, petScale = Vector3.one;

        switch (arrange)
        {
            case ArrangeType.Center:
                if (moveDir == Direction.Left)
                {
                    targetHeroScript = new Vector3(-marginX, 0f, 0f);
                    targetWizScript = new Vector3(0f, 0f, 0f);
                    targetBarScript = new Vector3(marginX, 0f, 0f);
                    targetPet = new Vector3(marginX * 2f, 0f, 0f);

                    characterScale1 = new Vector3(-1f, 1f, 1f);
                    characterScale2 = new Vector3(-1f, 1f, 1f);
                    characterScale3 = new Vector3(-1f, 1f, 1f);
                    petScale = new Vector3(-1f, 1f, 1f);
                }
                else if (moveDir == Direction.Right)
                {
                    targetHeroScript = new Vector3(marginX, 0f, 0f);
                    targetWizScript = new Vector3(0f, 0f, 0f);
                    targetBarScript = new Vector3(-marginX, 0f, 0f);
                    targetPet = new Vector3(-marginX * 2f, 0f, 0f);
                }
                break;
            case ArrangeType.TopRight:
                targetHeroScript = new Vector3(0f, -marginY, 0f);
                targetWizScript = new Vector3(0f, 0f, 0f);
                targetBarScript = new Vector3(-marginX, 0f, 0f);
                targetPet = new Vector3(-marginX * 2f, 0f, 0f);
                characterScale1 = new Vector3(-1f, 1f, 1f);
                characterScale2 =new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.BottomRight:
                targetHeroScript = new Vector3(-marginX, 0f, 0f);
                targetWizScript = new Vector3(0f, 0f, 0f);
                targetBarScript = new Vector3(0f, marginY, 0f);
                targetPet = new Vector3(-marginX, marginY, 0f);
                characterScale1 = new Vector3(-1f, 1f, 1f);
                characterScale2 = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.BottomRightRight:
                targetHeroScript = new Vector3(-marginX, 0f, 0f);
                targetWizScript = new Vector3(0f, 0f, 0f);
                targetBarScript = new Vector3(marginX, 0f, 0f);
                targetPet = new Vector3(marginX, marginY, 0f);
                characterScale1 = new Vector3(-1f, 1f, 1f);
                characterScale2 = new Vector3(-1f, 1f, 1f);
                characterScale3 = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.TopLeft:
                targetHeroScript = new Vector3(0f, -marginY, 0f);
                targetWizScript = new Vector3(0f, 0f, 0f);
                targetBarScript = new Vector3(marginX, 0f, 0f);
                targetPet = new Vector3(marginX * 2f, 0f, 0f);
                characterScale2 = new Vector3(-1f, 1f, 1f);
                characterScale3 = new Vector3(-1f, 1f, 1f);
                petScale = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.BottomLeft:
                targetHeroScript = new Vector3(marginX, 0f, 0f);
                targetWizScript = new Vector3(0f, 0f, 0f);
                targetBarScript = new Vector3(0f, marginY, 0f);
                targetPet = new Vector3(marginX, marginY, 0f);
                characterScale3 = new Vector3(-1f, 1f, 1f);
                petScale = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.BottomLeftLeft:
                targetHeroScript = new Vector3(marginX, 0f, 0f);
                targetWizScript = new Vector3(0f, 0f, 0f);
                targetBarScript = new Vector3(-marginX, 0f, 0f);
                targetPet = new Vector3(-marginX, marginY, 0f);
                petScale = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.Right:
                targetHeroScript = new Vector3(0f, -marginY, 0f);
                targetWizScript = new Vector3(0f, 0f, 0f);
                targetBarScript = new Vector3(0f, marginY, 0f);
                targetPet = new Vector3(-marginX, marginY, 0f);
                break;
        }

        // Linear blend. Example: with base x 0.768, target 0 and m_deltaTimeForArrange 0.5, slot 0
        // stands at 0.384.
        characters[0].cachedTransform.localPosition = baseCharacter1 + (targetHeroScript - baseCharacter1) * m_deltaTimeForArrange;
        characters[1].cachedTransform.localPosition = baseCharacter2 + (targetWizScript - baseCharacter2) * m_deltaTimeForArrange;
        characters[2].cachedTransform.localPosition = baseCharacter3 + (targetBarScript - baseCharacter3) * m_deltaTimeForArrange;
        if(pet != null)
        pet.cachedTransform.localPosition = basePet + (targetPet - basePet) * m_deltaTimeForArrange;

        characters[0].characterImage.cachedTransform.localScale = characterScale1;
        characters[1].characterImage.cachedTransform.localScale = characterScale2;
        characters[2].characterImage.cachedTransform.localScale = characterScale3;
        if(pet != null)
        pet.petImage.cachedTransform.localScale = petScale;

        // The frame that clamps the blend to 1 is followed by one more frame drawn exactly at the
        // target before isArrange clears.
        if (m_deltaTimeForArrange >= 1f)
        {
            isArrange = false;
        }
        else
        {
            m_deltaTimeForArrange += Time.deltaTime * (moveSpeed * shoesEffect / 10f);
            m_deltaTimeForArrange = Mathf.Min(m_deltaTimeForArrange, 1f);
        }
    }

    /// <summary>
    /// Sets the 1.2 speed boost when unlockedStages[2] is set. Example: moveSpeed 30 then blends a
    /// step at 3.6 per second instead of 3.
    /// </summary>
    public void SetShoesEffect()
    {
        if (GameManager.unlockedStages[2])
        {
            shoesEffect = 1.2f;
        }
        else
        {
            shoesEffect = 1f;
        }
    }

    /// <summary>
    /// Animates the swap Dig set up, once any move has ended. The first run only captures start
    /// positions and trades facing; later runs blend. changeOrder 1 swaps slots 0 and 1 directly.
    /// For changeOrder 2, slots 0 and 2 both move to the middle spot, then as changeOrder 3 each
    /// goes on to the other's start. At the end it calls Dig, unless the tutorial stops at its
    /// first swap.
    /// </summary>
    private void _UpdateChangeCharacterPosition()
    {
        if (!isChangePosition || isMove)
        {
            return;
        }

        if (isChangePositionSetting)
        {
            isChangePositionSetting = false;

            m_deltaTimeForChangePosition = 0f;
            baseCharacter1 = characters[0].cachedTransform.localPosition;
            baseCharacter2 = characters[1].cachedTransform.localPosition;
            baseCharacter3 = characters[2].cachedTransform.localPosition;

            if (changeOrder == 1)
            {
                // Slot 0 takes the other digger's facing, and the other digger takes slot 0's old
                // facing with x mirrored.
                Vector3 tempScale = characters[0].characterImage.cachedTransform.localScale;
                characters[0].characterImage.cachedTransform.localScale = characters[1].characterImage.cachedTransform.localScale;
                if (tempScale.x > 0f)
                {
                    tempScale.x = -1f;
                }
                else
                {
                    tempScale.x = 1f;
                }
                characters[1].characterImage.cachedTransform.localScale = tempScale;
                characters[1].characterImage.transform.animation.Play("DigMove");
            }
            else
            {
                Vector3 tempScale = characters[0].characterImage.cachedTransform.localScale;
                characters[0].characterImage.cachedTransform.localScale = characters[2].characterImage.cachedTransform.localScale;
                if (tempScale.x > 0f)
                {
                    tempScale.x = -1f;
                }
                else
                {
                    tempScale.x = 1f;
                }
                characters[2].characterImage.cachedTransform.localScale = tempScale;
                characters[2].characterImage.animation.Play("DigMove");
            }
        }
        else
        {
            if (changeOrder == 1)
            {
                characters[0].cachedTransform.localPosition = baseCharacter1 +
                    (baseCharacter2 - baseCharacter1) * m_deltaTimeForChangePosition;
                characters[1].cachedTransform.localPosition = baseCharacter2 +
                    (baseCharacter1 - baseCharacter2) * m_deltaTimeForChangePosition;
            }
            else if (changeOrder == 2)
            {
                characters[0].cachedTransform.localPosition = baseCharacter1 +
                    (baseCharacter2 - baseCharacter1) * m_deltaTimeForChangePosition;
                characters[2].cachedTransform.localPosition = baseCharacter3 +
                    (baseCharacter2 - baseCharacter3) * m_deltaTimeForChangePosition;
            }
            else
            {
                // Both diggers start phase 3 from the middle spot baseCharacter2.
                characters[0].cachedTransform.localPosition = baseCharacter2 +
                    (baseCharacter3 - baseCharacter2) * m_deltaTimeForChangePosition;
                characters[2].cachedTransform.localPosition = baseCharacter2 +
                    (baseCharacter1 - baseCharacter2) * m_deltaTimeForChangePosition;
            }
        }

        if (m_deltaTimeForChangePosition >= 1f)
        {
            // Finishing changeOrder 2 resets the blend and moves on to phase 3 on the next frame
            // instead of ending.
            if (changeOrder == 2)
            {
                m_deltaTimeForChangePosition = 0f;
                changeOrder += 1;
            }
            else
            {
                // SetCharacterDirection recomputes facing from arrange, and isArrangeSetting makes
                // the next formation blend start from these new spots.
                SetCharacterDirection();
                isArrangeSetting = true;
                if (changeOrder == 1)
                {
                    characters[0].cachedTransform.localPosition = baseCharacter2;
                    characters[1].cachedTransform.localPosition = baseCharacter1;
                }
                else
                {
                    characters[0].cachedTransform.localPosition = baseCharacter3;
                    characters[2].cachedTransform.localPosition = baseCharacter1;
                }

                m_deltaTimeForChangePosition = 0f;
                isChangePosition = false;

                // The first swap in the tutorial stops here: isNextDig is cleared and the team
                // pauses until Resume, which then calls Dig.
                if (Tutorial.Instance.isPlay && !Tutorial.Instance.isFirstChangedPosition)
                {
                    isNextDig = false;
                    Tutorial.Instance.ChangePositionTutorial();
                    Pause();
                }
                else
                {
                    Dig();
                }
            }
        }
        else
        {
            // Example: changeSpeed 0.5 and shoesEffect 1 add 0.5 per second, so each phase takes
            // two seconds and a changeOrder 2 swap about four.
            m_deltaTimeForChangePosition += Time.deltaTime * changeSpeed * shoesEffect;
            m_deltaTimeForChangePosition = Mathf.Min(m_deltaTimeForChangePosition, 1f);
        }
    }

    /// <summary>
    /// Sets facing only, from arrange and, for Center, moveDir, without touching positions. Scale x
    /// of -1 mirrors an image; every other image is set to scale 1.
    /// </summary>
    public void SetCharacterDirection()
    {
        Vector3 leftDir = Vector3.one, middleDir = Vector3.one, rightDir = Vector3.one, petDir = Vector3.one;
        switch (arrange)
        {
            case ArrangeType.Center:
                if (moveDir == Direction.Left)
                {
                    leftDir = new Vector3(-1f, 1f, 1f);
                    middleDir = new Vector3(-1f, 1f, 1f);
                    rightDir = new Vector3(-1f, 1f, 1f);
                    petDir = new Vector3(-1f, 1f, 1f);
                }
                break;
            case ArrangeType.TopRight:
                leftDir = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.BottomRight:
                leftDir = new Vector3(-1f, 1f, 1f);
                middleDir = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.BottomRightRight:
                leftDir = new Vector3(-1f, 1f, 1f);
                middleDir = new Vector3(-1f, 1f, 1f);
                rightDir = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.TopLeft:
                middleDir = new Vector3(-1f, 1f, 1f);
                rightDir = new Vector3(-1f, 1f, 1f);
                petDir = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.BottomLeft:
                rightDir = new Vector3(-1f, 1f, 1f);
                petDir = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.BottomLeftLeft:
                petDir = new Vector3(-1f, 1f, 1f);
                break;
            case ArrangeType.Right:
                break;
        }

        characters[0].characterImage.cachedTransform.localScale = leftDir;
        characters[1].characterImage.cachedTransform.localScale = middleDir;
        characters[2].characterImage.cachedTransform.localScale = rightDir;
        if(pet != null)
        pet.petImage.cachedTransform.localScale = petDir;
    }

    /// <summary>
    /// Blends the team from basePos one step in moveDir: marginX sideways, marginY down, or
    /// startMarginY for the first drop. When the blend reaches 1 it places the team at the end
    /// point and clears isMove. Unless the walk-in is running, it then calls Dig for the next
    /// block.
    /// </summary>
    private void _UpdateMovePosition()
    {
        if (!isMove)
        {
            return;
        }

        switch (moveDir)
        {
            case Direction.StartDown:
                cachedTransform.localPosition = basePos + new Vector3(0f, -startMarginY, 0f) *
                    m_deltaTime;
                break;
            case Direction.Down:
                cachedTransform.localPosition = basePos + new Vector3(0f, -marginY, 0f) *
                    m_deltaTime;
                break;
            case Direction.Left:
                cachedTransform.localPosition = basePos + new Vector3(-marginX, 0f, 0f) *
                    m_deltaTime;
                break;
            case Direction.Right:
                cachedTransform.localPosition = basePos + new Vector3(marginX, 0f, 0f) *
                    m_deltaTime;
                break;
        }
        if (m_deltaTime >= 1f)
        {
            switch (moveDir)
            {
                case Direction.StartDown:
                    targetPos = basePos + new Vector3(0f, -startMarginY, 0f);
                    break;
                case Direction.Down:
                    targetPos = basePos + new Vector3(0f, -marginY, 0f);
                    break;
                case Direction.Left:
                    targetPos = basePos + new Vector3(-marginX, 0f, 0f);
                    break;
                case Direction.Right:
                    targetPos = basePos + new Vector3(marginX, 0f, 0f);
                    break;
            }
           cachedTransform.localPosition = targetPos;
            isMove = false;
            m_deltaTime = 0f;

            if (!isStartDig)
            {
                Dig();
            }
        }
        else
        {
            // Same rate as the formation blend: moveSpeed 30 with shoesEffect 1 finishes a step in
            // about a third of a second.
            m_deltaTime += Time.deltaTime * (moveSpeed * shoesEffect / 10f);
            m_deltaTime = Mathf.Min(m_deltaTime, 1f);
        }
    }

    /// <summary>
    /// Lands the timed hit once digDelayTime has passed since digStartTime. On a break it spends
    /// stamina, counts the block and line, lays new rows and hands over to _UpdateArrangeDirection.
    /// A failed hit also spends stamina, then waits another delay on the same block. Running out of
    /// stamina ends the day through StopDigging or Stop.
    /// </summary>
    private void _UpdateDig()
    {
        if (!isNextDig)
        {
            return;
        }

        if (Time.time - digStartTime > digDelayTime)
        {
           // The second argument is the line number being dug, counting from 1.
           bool isBroken = currentBlock.Break(characters[0].info.power, breakLineCount + 1);

            // The dig sound follows the name of the digger now in front.
            switch(characters[0].name)
            {
                case "character1":
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.Soil, true);
                    break;
                case "character2":
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.Wood, true);
                    break;
                case "character3":
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.Rock, true);
                    break;
            }

            bool isStaminaOut = false;
            if (isBroken)
            {
                // On the first broken block of the first tutorial run, play stops for the coin
                // tutorial before any stamina is spent.
                if (GameManager.tutCount == 0 && Tutorial.Instance.isPlay &&
                    !Tutorial.Instance.isFirstCoinSwiped)
                {
                    Tutorial.Instance.PauseForCoinTutorial();
                    isNextDig = false;
                    Pause();
                    return;
                }
                else
                {
                    // In fever mode blocks cost no stamina, and neither do DeadHurdle blocks.
                    if (!characters[0].isFeverMode)
                    {
                        // 몬스터가 아닐 때
                        if (currentBlock.currentType != BlockManager.BlockType.DeadHurdle)
                        {
                            isStaminaOut = characters[0].DecreaseStamina();
                        }
                    }

                    // StopDigging counts this last block and starts Stop.
                    if (isStaminaOut)
                    {
                        StopDigging();
                    }
                    else
                    {
                        // Clearing isNextDig and setting isArrangeDirection hands the next step to
                        // _UpdateArrangeDirection on the following frame.
                        isNextDig = false;
                        isArrangeDirection = true;
                        characters[0].cachedSpriteAnimation.Stop(CharacterAnimation.AnimationState.Stop);

                        for (int i = 0; i < characters.Length; i++)
                        {
                            // Every digger resumes DigMove while the team walks to the next block.
                            characters[i].characterImage.animation.Play("DigMove");
                        }

                        // Tutorial blocks are not counted, and each block achievement is reported
                        // once, at the exact count.
                        if (!Tutorial.Instance.isPlay)
                        {
                            breakBlockCount += 1;
                            GameManager.breakBlock += 1;
                            switch (GameManager.breakBlock)
                            {
                                case 10:
                                    GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks10, 1);
                                    break;
                                case 50:
                                    GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks50, 1);
                                    break;
                                case 100:
                                    GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks100, 1);
                                    break;
                                case 500:
                                    GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks500, 1);
                                    break;
                                case 1000:
                                    GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks1000, 1);
                                    break;
                                default:
                                    break;
                            }
                        }
                        // 한 층을 모두 깨면 레퍼런스 다음 것 가져오기
                        if (breakBlockCount + 3 > 21 && (breakBlockCount + 3) % 7 == 0)
                        {
                            // A row finishes when breakBlockCount + 3 is a multiple of 7, at
                            // counts 4, 11, 18, 25 and so on; new rows are laid only from 25 on,
                            // where 28 > 21. One extra side block is laid when breakLineCount, not
                            // yet raised for this row, is a multiple of 5.
                            BlockManager.Instance.NextBlockLine();
                            GroundBlockManager.Instance.NextBlock();
                            BackBlockManager.Instance.NextBlock();
                            SideBlockManager.Instance.NextBlock();

                            if (breakLineCount % 5 == 0)
                            {
                                SideBlockManager.Instance.NextBlock();
                            }
                        }

                        // 한 층을 모두 깸
                        if ((breakBlockCount + 3) % 7 == 0)
                        {
                            // The stage bonus grows by 1 when today's finished row number exceeds
                            // it, up to 30, and only while the stage is below maxFloors; the bonus
                            // display updates in the same case. Example: row 3 done at count 18,
                            // since (18 + 3) / 7 = 3, raises a bonus of 2 to 3.
                            if (GameManager.stageBonusTime[GameManager.stage - 1] < ((breakBlockCount + 3) / 7)
                                && GameManager.stageBonusTime[GameManager.stage - 1] < 30d)
                            {
                                if (GameManager.stageFloors[GameManager.stage - 1] < GameManager.maxFloors)
                                {
                                    GameManager.stageBonusTime[GameManager.stage - 1] += 1;
                                }

                                if (GameManager.stage - 1 < IngameUIManager.Instance.stageBonus.Length)
                                {
                                    IngameUIManager.Instance.stageBonus[GameManager.stage - 1].Set();
                                }
                            }

                            // 실제로 깼을 때만 breakLineCount를 증가 (다시 하기 방지)
                            breakLineCount += 1;
                            // Each line achievement is reported once, when the count reaches it
                            // exactly.
                            switch (breakLineCount)
                            {
                                case 10:
                                    GameCenterManager.Increment(GameCenterManager.AchievementName.Lines10, 1);
                                    break;
                                case 20:
                                    GameCenterManager.Increment(GameCenterManager.AchievementName.Lines20, 1);
                                    break;
                                case 30:
                                    GameCenterManager.Increment(GameCenterManager.AchievementName.Lines30, 1);
                                    break;
                                case 40:
                                    GameCenterManager.Increment(GameCenterManager.AchievementName.Lines40, 1);
                                    break;
                                case 50:
                                    GameCenterManager.Increment(GameCenterManager.AchievementName.Lines50, 1);
                                    break;
                                default:
                                    break;
                            }
                            IngameUIManager.Instance.SetLine(breakLineCount, true);
                        }
                    }

                    // Tutorial steps follow the Tutorial flags: the fever step comes after the
                    // coin step, and the hurdle step comes once the first swap is also done.
                    if (Tutorial.Instance.isPlay)
                    {
                        if (Tutorial.Instance.isFirstCoinSwiped &&
                            !Tutorial.Instance.isFirstFeverActivated)
                        {
                            // 튜토리얼일 때 첫 동전 획득, 해당 조건일 때 피버튜토리얼
                            Tutorial.Instance.PauseForFeverTutorial();
                            Pause();
                            digDelayTime = 100f;
                        }
                        else if (Tutorial.Instance.isFirstCoinSwiped &&
                            Tutorial.Instance.isFirstFeverActivated &&
                            Tutorial.Instance.isFirstChangedPosition &&
                            !Tutorial.Instance.isFirstHurdleRemoved)
                        {
                            // 피버 튜토리얼을 확인했을 때 허들 튜토리얼
                            Tutorial.Instance.PlayHurdleTutorial();
                            Pause();
                        }
                    }
                }
            }
            else
            {
                // A hit that does not break the block still spends stamina outside fever mode.
                if (!characters[0].isFeverMode)
                {
                    isStaminaOut = characters[0].DecreaseStamina();
                }

                if (isStaminaOut)
                {
                    // Fever mode ends for every digger, and Stop runs only outside the tutorial.
                    for (int i = 0; i < 3; i++)
                    {
                        characters[i].FeverMode(false);
                    }

                    isNextDig = false;

                    if (!Tutorial.Instance.isPlay)
                    {
                        StartCoroutine("Stop");
                    }
                }
                else
                {
                    // Restarting digStartTime waits another digDelayTime before the next hit on
                    // the same block, and isNextDig stays set.
                    digStartTime = Time.time;
                    for (int i = 0; i < 3; i++)
                    {
                        characters[i].characterImage.animation.Stop("DigMove");
                        characters[i].characterImage.transform.eulerAngles = Vector3.zero;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the heading after a break. Walking sideways, the team keeps going until basePos.x
    /// passes a limit set from minX or maxX, where it runs a four-step turn through moveCount 0 to
    /// 3. At the right edge the turn is Right/TopRight, Down/BottomRight, Left/BottomRightRight,
    /// then Left/Center. On the next call the team has a Center formation and is not at an edge, so
    /// moveCount returns to 0 and it walks on.
    /// </summary>
    private void _UpdateArrangeDirection()
    {
        if (!isArrangeDirection)
        {
            return;
        }

        basePos = cachedTransform.localPosition;
        switch (moveDir)
        {
            case Direction.Right:
                // This BottomLeftLeft test continues a left-edge turn whose third step heads
                // right: after one step right, the team is still within two margins of minX.
                if (arrange == ArrangeType.BottomLeftLeft &&
                    basePos.x < (minX + (marginX * 2 + 0.1f)))
                {
                    switch (moveCount)
                    {
                        case 0:
                            moveDir = Direction.Left;
                            arrange = ArrangeType.TopLeft;
                            break;
                        case 1:
                            moveDir = Direction.Down;
                            arrange = ArrangeType.BottomLeft;
                            break;
                        case 2:
                            moveDir = Direction.Right;
                            arrange = ArrangeType.BottomLeftLeft;
                            break;
                        case 3:
                            moveDir = Direction.Right;
                            arrange = ArrangeType.Center;
                            break;
                    }
                    moveCount += 1;
                    isArrangeSetting = true;
                    isArrange = true;
                    isMove = true;
                    isArrangeDirection = false;
                }
                else if (basePos.x > (maxX - (marginX + 0.1f)))
                {
                        switch (moveCount)
                        {
                            case 0:
                                moveDir = Direction.Right;
                                arrange = ArrangeType.TopRight;
                                break;
                            case 1:
                                moveDir = Direction.Down;
                                arrange = ArrangeType.BottomRight;
                                break;
                            case 2:
                                moveDir = Direction.Left;
                                arrange = ArrangeType.BottomRightRight;
                                break;
                            case 3:
                                moveDir = Direction.Left;
                                arrange = ArrangeType.Center;
                                break;
                        }             
                    moveCount += 1;
                    isArrangeSetting = true;
                    isArrange = true;
                    isMove = true;
                    isArrangeDirection = false;
                }
                else
                {
                    // Not at an edge: moveCount resets and the team steps again in the same
                    // heading, without a formation change.
                    moveCount = 0;
                    isMove = true;
                    isArrangeDirection = false;
                }
                break;
            case Direction.Left:
                if (arrange == ArrangeType.BottomRightRight &&
                    basePos.x > (maxX - ((marginX * 2) + 0.1f)) )
                {
                    switch (moveCount)
                    {
                        case 0:
                            moveDir = Direction.Right;
                            arrange = ArrangeType.TopRight;
                            break;
                        case 1:
                            moveDir = Direction.Down;
                            arrange = ArrangeType.BottomRight;
                            break;
                        case 2:
                            moveDir = Direction.Left;
                            arrange = ArrangeType.BottomRightRight;
                            break;
                        case 3:
                            moveDir = Direction.Left;
                            arrange = ArrangeType.Center;
                            break;
                    }
                    moveCount += 1;
                    isArrangeSetting = true;
                    isArrange = true;
                    isMove = true;
                    isArrangeDirection = false;
                }
                else if (basePos.x < (minX + (marginX + 0.1f)))
                {
                        switch (moveCount)
                        {
                            case 0:
                                moveDir = Direction.Left;
                                arrange = ArrangeType.TopLeft;
                                break;
                            case 1:
                                moveDir = Direction.Down;
                                arrange = ArrangeType.BottomLeft;
                                break;
                            case 2:
                                moveDir = Direction.Right;
                                arrange = ArrangeType.BottomLeftLeft;
                                break;
                            case 3:
                                moveDir = Direction.Right;
                                arrange = ArrangeType.Center;
                                break;
                        }
                    moveCount += 1;
                    isArrangeSetting = true;
                    isArrange = true;
                    isMove = true;
                    isArrangeDirection = false;
                }
                else
                {
                    moveCount = 0;
                    isMove = true;
                    isArrangeDirection = false;
                }
                break;
            case Direction.Down:
                // 다운 다음에 오른쪽
                // 다운 다음에 왼쪽
                if (basePos.x > (maxX - (marginX + 0.1f)))
                {
                    // After the drop, the side the team is on decides whether the right-edge or
                    // the left-edge turn continues.
                    switch (moveCount)
                    {
                        case 0:
                            moveDir = Direction.Right;
                            arrange = ArrangeType.TopRight;
                            break;
                        case 1:
                            moveDir = Direction.Down;
                            arrange = ArrangeType.BottomRight;
                            break;
                        case 2:
                            moveDir = Direction.Left;
                            arrange = ArrangeType.BottomRightRight;
                            break;
                        case 3:
                            moveDir = Direction.Left;
                            arrange = ArrangeType.Center;
                            break;
                    }
                    moveCount += 1;
                    isArrangeSetting = true;
                    isArrange = true;
                    isMove = true;
                    isArrangeDirection = false;
                }
                else if (basePos.x < (minX + (marginX + 0.1f)))
                {
                        switch (moveCount)
                        {
                            case 0:
                                moveDir = Direction.Left;
                                arrange = ArrangeType.TopLeft;
                                break;
                            case 1:
                                moveDir = Direction.Down;
                                arrange = ArrangeType.BottomLeft;
                                break;
                            case 2:
                                moveDir = Direction.Right;
                                arrange = ArrangeType.BottomLeftLeft;
                                break;
                            case 3:
                                moveDir = Direction.Right;
                                arrange = ArrangeType.Center;
                                break;
                        }
                    moveCount += 1;
                    isArrangeSetting = true;
                    isArrange = true;
                    isMove = true;
                    isArrangeDirection = false;
                }
                break;
        }
    }

    /// <summary>
    /// Sets isPaused, which only Dig checks, and stops DigMove. A hit already timed in _UpdateDig
    /// still lands unless the caller also clears isNextDig.
    /// </summary>
    public void Pause()
    {
        isPaused = true;
        for (int i = 0; i < 3; i++)
        {
            characters[i].characterImage.animation.Stop("DigMove");
        }
    }

    /// <summary>
    /// Clears the pause, restarts DigMove and calls Dig, which picks up the current front block.
    /// </summary>
    public void Resume()
    {
        isPaused = false;
        for (int i = 0; i < 3; i++)
        {
            characters[i].characterImage.animation.Play("DigMove");
        }
        Dig();
    }

    public void PlayMoveAround(int choice)
    {
        // 0 to 2 come up: left, right, or (2) no move, each about a third of the time.
        int dir = Util.Rand(0, 2);
        // choice is passed unchanged to MoveLeft or MoveRight.
        switch (dir)
        {
            case 0:
                MoveLeft(choice);
                break;
            case 1:
                MoveRight(choice);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Choices 0 to 2 move that one digger, passing its slot plus 1; choice 3 moves a random pair,
    /// and any other choice does nothing.
    /// </summary>
    public void MoveLeft(int choice)
    {
        switch (choice)
        {
            case 0:
                characters[0].MoveLeft(1);
                break;
            case 1:
                characters[1].MoveLeft(2);
                break;
            case 2:
                characters[2].MoveLeft(3);
                break;
            case 3:
                // Draws 0 to 3: one of the three pairs moves, or (3) none.
                int randDoubleMove = Util.Rand(0, 3);
                switch (randDoubleMove)
                {
                    case 0:
                        characters[0].MoveLeft(1);
                        characters[1].MoveLeft(2);
                        break;
                    case 1:
                        characters[0].MoveLeft(1);
                        characters[2].MoveLeft(3);
                        break;
                    case 2:
                        characters[1].MoveLeft(2);
                        characters[2].MoveLeft(3);
                        break;
                    case 3:
                        break;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Mirror of MoveLeft, with the same choice values.
    /// </summary>
    public void MoveRight(int choice)
    {
        switch (choice)
        {
            case 0:
                characters[0].MoveRight(1);
                break;
            case 1:
                characters[1].MoveRight(2);
                break;
            case 2:
                characters[2].MoveRight(3);
                break;
            case 3:
                int randDoubleMove = Util.Rand(0, 3);
                switch (randDoubleMove)
                {
                    case 0:
                        characters[0].MoveRight(1);
                        characters[1].MoveRight(2);
                        break;
                    case 1:
                        characters[0].MoveRight(1);
                        characters[2].MoveRight(3);
                        break;
                    case 2:
                        characters[1].MoveRight(2);
                        characters[2].MoveRight(3);
                        break;
                    case 3:
                        break;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Outside Dig play type, fires a random wander once moveDeltaTime passes a threshold drawn
    /// from 0.25 to 1 seconds, then restarts the timer. A new threshold is drawn at every frame's
    /// test. Util.Rand(0, 4) picks the choice passed on.
    /// </summary>
    public void _UpdateMoveAround()
    {
        if (!isMoveAround)
        {
            return;
        }
        if (GameManager.Instance.currentPlayType != GameManager.PlayType.Dig)
        {
            if (moveDeltaTime >= Util.RandFloat(0.25f, 1f))
            {
                int randChoice = Util.Rand(0, 4);
                PlayMoveAround(randChoice);
                moveDeltaTime = 0f;
            }
            else
            {
                moveDeltaTime += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Same pattern as _UpdateMoveAround with a 4 to 5 second threshold, making a random digger
    /// speak.
    /// </summary>
    public void _UpdateSpeechBubble()
    {
        if (!isMoveAround)
        {
            return;
        }
        if (GameManager.Instance.currentPlayType != GameManager.PlayType.Dig)
        {
            if (speechDeltaTime >= Util.RandFloat(4f, 5f))
            {
                SaySomething();
                speechDeltaTime = 0f;
            }
            else
            {
                speechDeltaTime += Time.deltaTime;
            }
        }
    }

    public void SaySomething()
    {
        // Util.Rand(0, 2) picks any of the three diggers.
        int randChar = Util.Rand(0, 2);
        characters[randChar].Speak(getRandomScript(), randChar);
    }
    #region 캐릭터 스크립트
    /// <summary>
    /// Picks a random line for the current stage; Random.Range with int bounds excludes the top, so
    /// any index can come up. setSpeechTexts must have run and the stage must have an entry, or the
    /// dictionary lookup throws.
    /// </summary>
    SpeechText getRandomScript()
    {
        List<SpeechText> tempList = m_speechDictionary[GameManager.stage];
        int randScript = Random.Range(0, tempList.Count);
        return tempList[randScript];
    }

    /// <summary>
    /// Builds the stage-to-lines table from the loaded language keys. Each key containing -Q is
    /// split on '-'; the first part gives the stage number and the digits of the second part give
    /// the script number. Example: 3-Q12 gives stage 3, script 12 and answer key 3-A12. A
    /// non-numeric first part, or a second part with no digits, makes int.Parse throw.
    /// </summary>
    public void setSpeechTexts()
    {
        m_speechDictionary = new Dictionary<int, List<SpeechText>>();

        Dictionary<string, I18NCSVParser.LanguageData>.Enumerator enumTextDataList = I18NCSVParser.LanguageBag.GetEnumerator();
        List<string> questionKeys = new List<string>();

        while (enumTextDataList.MoveNext())
        {
            string key = enumTextDataList.Current.Key;
            if (key.Contains("-Q"))
            {
                questionKeys.Add(key);
            }
        }

        for (int i = 0; i < questionKeys.Count; i++)
        {
            string[] splitNumber = questionKeys[i].Split('-');
            int stageNumber = int.Parse(splitNumber[0]);
            int scriptNumber = int.Parse(Regex.Replace(splitNumber[1], @"\D", ""));

            List<SpeechText> tempSpeechText = null;
            // A stage's list is created for its first key, and later keys for the same stage add
            // to it in enumeration order.
            if (!m_speechDictionary.TryGetValue(stageNumber, out tempSpeechText))
            {
                tempSpeechText = new List<SpeechText>();
                m_speechDictionary.Add(stageNumber, tempSpeechText);
            }
            tempSpeechText.Add(new SpeechText(stageNumber, scriptNumber, questionKeys[i], stageNumber + "-A" + scriptNumber));


        }
    }
    #endregion 캐릭터 스크립트
    /// <summary>
    /// Ends the day when the front digger runs out on a broken block: fever mode ends, no more hits
    /// are timed, the last block is counted and Stop starts outside the tutorial. Here the block
    /// achievements are reported for every threshold already reached, not only the exact count.
    /// </summary>
    public void StopDigging()
    {
        m_GameManager.currentPlayType = GameManager.PlayType.Block;
        for (int i = 0; i < 3; i++)
        {
            characters[i].FeverMode(false);
        }
        isNextDig = false;

        if (!Tutorial.Instance.isPlay)
        {
            breakBlockCount += 1;
            GameManager.breakBlock += 1;
            if (GameManager.breakBlock >= 10)
                GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks10, 1);
            if (GameManager.breakBlock >= 50)
                GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks50, 1);
            if (GameManager.breakBlock >= 100)
                GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks100, 1);
            if (GameManager.breakBlock >= 500)
                GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks500, 1);
            if (GameManager.breakBlock >= 1000)
                GameCenterManager.Increment(GameCenterManager.AchievementName.Blocks1000, 1);
           
        }

        if (!Tutorial.Instance.isPlay)
        {
            StartCoroutine("Stop");
        }
    }

    /// <summary>
    /// StartDown is the first drop of the walk-in, of length startMarginY; Down is a later drop of
    /// marginY.
    /// </summary>
    public enum Direction
    {
        StartDown,
        Down,
        Left,
        Right
    }

    /// <summary>
    /// Formations read by _UpdateCharacterArrangeMent and SetCharacterDirection. The right-edge
    /// turn uses TopRight, BottomRight and BottomRightRight, the left-edge turn uses the Left
    /// versions, and Right appears only in the walk-in.
    /// </summary>
    public enum ArrangeType
    {
        Center,
        TopLeft,
        BottomLeft,
        BottomLeftLeft,
        TopRight,
        BottomRight,
        BottomRightRight,
        Right
    }

    // Normal is the straight line the team keeps while walking along a row.
    public static class Arrangement { public const ArrangeType Normal = ArrangeType.Center; }
}
