/*
 * A frame-by-frame sprite animator for the character. Play picks a costume set of sprite arrays
 * from GameManager.unlockedStages, then the frames and frame delay for the requested state. Update
 * advances one looping frame each time the delay passes and holds while CharacterManager is
 * paused. Sleep also runs a second loop on sleepEffect with CharacterManager's sleepZ frames. Stop
 * halts both loops, shows the costume's stop sprite for the Stop state and clears the sleep
 * effect.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {
    public static CharacterAnimation Instance;

    public AnimationState currentAnimState;

    public Sprite[] stop;

    public Sprite[] digging;
    public Sprite[] digging_hat;
    public Sprite[] digging_shoes;

    public Sprite[] downDigging;
    public Sprite[] downDigging_hat;
    public Sprite[] downDigging_shoes;

    public Sprite[] sleep;
    public Sprite[] sleep_hat;
    public Sprite[] sleep_shoes;

    public Sprite[] look;
    public Sprite[] look_hat;
    public Sprite[] look_shoes;

    public Sprite[] jump;
    public Sprite[] jump_hat;
    public Sprite[] jump_shoes;

    private Sprite[] sleepZ;

    /// <summary>
    /// Overwritten by Play for each state, from 0.1 s for digging to 0.5 s for sleep and jump.
    /// </summary>
    private float animDelay = 0.1f;
    /// <summary>
    /// The sleep effect always steps every 0.5 s, whatever the body animation's delay.
    /// </summary>
    private float animDelayForSleep = 0.5f;

    private Sprite currentStop;
    private Sprite[] currentDigging;
    private Sprite[] currentDownDigging;
    private Sprite[] currentSleep;
    private Sprite[] currentLook;
    public Sprite[] currentJump;

    private ObjectBase characterImage;

    private bool isPlay = false;
    private float animStartTime;
    private int currentAnim = 0;
    private int maxAnimCount;
    private Sprite[] animSprite;

    private bool isSleep = false;
    private float animStartTimeForSleep;
    private int currentAnimForSleep = 0;
    /// <summary>
    /// Fixed at 4, so sleepZ must hold at least four sprites.
    /// </summary>
    private int maxAnimCountForSleep = 4;
    public ObjectBase sleepEffect;

    void Awake()
    {
        Instance = this;
        // Requires a CharacterObject on the same GameObject.
        characterImage = GetComponent<CharacterObject>().characterImage;
    }

    /// <summary>
    /// unlockedStages[2] takes priority over [0] and [1]. Play repeats this choice but leaves
    /// currentStop alone, and Stop sets currentStop again itself.
    /// </summary>
    public void SetCostume()
    {
        if (GameManager.unlockedStages[2] == true) //군화
        {
            currentDigging = digging_shoes;
            currentDownDigging = downDigging_shoes;
            currentSleep = sleep_shoes;
            currentLook = look_shoes;
            currentJump = jump_shoes;
            currentStop = stop[2];
        }
        else if (GameManager.unlockedStages[0] == true || GameManager.unlockedStages[1] == true) //안전모
        {
            currentDigging = digging_hat;
            currentDownDigging = downDigging_hat;
            currentSleep = sleep_hat;
            currentLook = look_hat;
            currentJump = jump_hat;
            currentStop = stop[1];
        }
        else
        {
            currentDigging = digging;
            currentDownDigging = downDigging;
            currentSleep = sleep;
            currentLook = look;
            currentJump = jump;
            currentStop = stop[0];
        }
    }

    public void Play(AnimationState state)
    {
        isPlay = true;
        currentAnim = 0;
        // Any other animation ends the sleep effect; Sleep starts it again below.
        isSleep = false;
        sleepEffect.cachedSpriteRenderer.sprite = null;

        if (GameManager.unlockedStages[2] == true) //군화
        {
            currentDigging = digging_shoes;
            currentDownDigging = downDigging_shoes;
            currentSleep = sleep_shoes;
            currentLook = look_shoes;
            currentJump = jump_shoes;
        }
        else if (GameManager.unlockedStages[0] == true || GameManager.unlockedStages[1] == true) //안전모
        {
            currentDigging = digging_hat;
            currentDownDigging = downDigging_hat;
            currentSleep = sleep_hat;
            currentLook = look_hat;
            currentJump = jump_hat;
        }
        else
        {
            currentDigging = digging;
            currentDownDigging = downDigging;
            currentSleep = sleep;
            currentLook = look;
            currentJump = jump;
        }

        switch (state)
        {
            // Walk keeps the previous frames and delay, only restarting them at frame 0.
            case AnimationState.Walk:
                break;
            case AnimationState.Digging:
                maxAnimCount = currentDigging.Length;
                animSprite = currentDigging;
                animDelay = 0.1f;
                break;
            case AnimationState.DownDigging:
                maxAnimCount = currentDownDigging.Length;
                animSprite = currentDownDigging;
                animDelay = 0.1f;
                break;
            case AnimationState.Sleep:
                maxAnimCount = currentSleep.Length;
                animSprite = currentSleep;
                animDelay = 0.5f;
                animStartTimeForSleep = Time.time;
                currentAnimForSleep = 0;
                // Taken from CharacterManager on every Sleep, so changes there apply the next time
                // sleep starts.
                sleepZ = CharacterManager.Instance.sleepZ;
                isSleep = true;
                break;
            case AnimationState.Look:
                maxAnimCount = currentLook.Length;
                animSprite = currentLook;
                animDelay = 0.3f;
                break;
            case AnimationState.Jump:
                maxAnimCount = currentJump.Length;
                animSprite = currentJump;
                animDelay = 0.5f;
                break;
        }

        currentAnimState = state;
        animStartTime = Time.time;
    }

    public void Stop(AnimationState state)
    {
        isPlay = false;
        isSleep = false;

        if (GameManager.unlockedStages[2] == true) //군화
        {
            currentStop = stop[2];
        }
        else if (GameManager.unlockedStages[0] == true || GameManager.unlockedStages[1] == true) //안전모
        {
            currentStop = stop[1];
        }
        else
        {
            currentStop = stop[0];
        }

        // Only Stop changes the body sprite; for other states the last shown frame stays on
        // screen.
        switch (state)
        {
            case AnimationState.Stop:
                {
                    characterImage.cachedSpriteRenderer.sprite = currentStop;
                }
                break;
        }
        sleepEffect.cachedSpriteRenderer.sprite = null;
    }

    void Update()
    {
        _UpdateAnimation();
        _UpdateSleepAnimation();
    }

    private void _UpdateAnimation()
    {
        if (isPlay == false)
        {
            return;
        }

		if(CharacterManager.Instance.isPaused)
		{
			return;
		}

        // At most one frame per Update once the delay has passed. Example: four digging frames at
        // 0.1 s show 0, 1, 2, 3, 0 and so on.
        if (Time.time - animStartTime > animDelay)
        {
            animStartTime = Time.time;
            characterImage.cachedSpriteRenderer.sprite = animSprite[currentAnim];

            // Wraps at maxAnimCount, which Play set from the chosen array's length, so the index
            // stays within bounds.
            if (currentAnim >= maxAnimCount - 1)
            {
                currentAnim = 0;
            }
            else
            {
                currentAnim++;
            }
        }
    }

    private void _UpdateSleepAnimation()
    {
        if (isSleep == false)
        {
            return;
        }

        // Independent of isPaused, so the sleep effect keeps running while the body animation is
        // held.
        if (Time.time - animStartTimeForSleep > animDelayForSleep)
        {
            animStartTimeForSleep = Time.time;
            sleepEffect.cachedSpriteRenderer.sprite = sleepZ[currentAnimForSleep];

            if (currentAnimForSleep >= maxAnimCountForSleep - 1)
            {
                currentAnimForSleep = 0;
            }
            else
            {
                currentAnimForSleep++;
            }
        }
    }

    public enum AnimationState
    {
        Stop,
        Walk,
        DownDigging,
        Digging,
        Sleep,
        Look,
        Jump
    }
}
