/*
 * Runs one pooled coin from spawn to pickup. Activation picks a horizontal landing offset, and
 * Update then plays a 0.5 s arc of the coin child. The coin idles, spinning, and fades out 10 s
 * after landing. A touch or a pet with Id 0 within range makes the coin fly to the gold UI
 * position. On arrival the coin adds gold, saves, refreshes the shop and house UI, and returns
 * itself to Inactive. All motions are driven by 0-to-1 progress fields, which Update advances only
 * while the state is Active.
 */
using UnityEngine;

public class CoinObject : ObjectBase
{
    public int faceValue = 1;

    // Hide
    public bool isHide = false;
    private float hideStartTime;
    private float hideTime = 10.0f;
    private float hideSpeed = 1.0f;
    private float m_deltaTimeForHide = 0;

    public bool isBonusCoin = false;

    [HideInInspector]
    public float dis;

    private Color baseColor;
    private Color updateColor;

    private CoinManager m_CoinManager;
    private Tutorial m_tutorial;
    private GameManager m_GameManager;
    private IngameUIManager m_ingameUIManager;
    private UIHouseMenu m_uiHouseMenu;
    private UI2DTouchSensor m_Sensor;

    /// <summary>
    /// Start and end of the pickup flight, captured by GetCoin in the object's local space.
    /// </summary>
    private Vector3 coinBasePos;
    private Vector3 coinTargetPos;
    public bool isGet = false;
    private float m_deltaTimeForGetCoin;
    private float getCoinSpeed = 1.5f;

    private AnimationCurve spawnCurve;
    private float spawnStartTime;
    private float m_deltaTime;
    private float moveSpeed = 2.0f;
    
    private float rndPosX;

    public Transform coin;
    public ObjectBase coinImage;

    public bool isMove;
    private bool isRotate;

    private void Awake()
    {
        m_GameManager = GameManager.Instance;
        m_ingameUIManager = IngameUIManager.Instance;
        m_uiHouseMenu = UIHouseMenu.Instance; 
        m_CoinManager = CoinManager.Instance;
        m_tutorial = Tutorial.Instance;

        m_Sensor = CameraManager.Instance.mainCam.GetComponent<UI2DTouchSensor>();
        SetState(ObjectState.Inactive);
    }

    /// <summary>
    /// The step order matters: the touch and pet checks run first, so a pickup flagged this frame
    /// moves the object the same frame and stops the spawn arc before it is evaluated.
    /// </summary>
    private void Update()
    {
       if (currentState == ObjectState.Active)
        {
            CoinDistance(m_Sensor.touchScreenPosition);
            _UpdateAutoSweepCoin();
            _UpdateGetCoin();
            _UpdateSpawnCoin();
            _UpdateRotation();
            _UpdateHideCoin();
        }
    }
    /// <summary>
    /// Picks up the coin when it lies within 0.35 of the sensor's touch position; the isGet check
    /// keeps a held touch from restarting the flight every frame.
    /// </summary>
    public void CoinDistance(Vector2 pos)
    {
        dis = Vector2.Distance(coin.position, pos);
        if (dis <= 0.35f && !isGet)
        {
            AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCoin);
            GetCoin();
        }
    }

    /// <summary>
    /// Waits hideTime seconds after landing, then lowers alpha from baseColor by the fade progress;
    /// at hideSpeed 1 the coin vanishes about 1 s later, 11 s after landing.
    /// </summary>
    private void _UpdateHideCoin()
    {
        if (!isHide)
            return;

        //Hide
        if (Time.time - hideStartTime > hideTime)
        {
            //튜토리얼 재생 중일때는 숨기지 않습니다.
            if (!m_tutorial.isPlay || !m_tutorial.isCoinLock)
            {
                if (m_deltaTimeForHide >= 1)
                {
                    baseColor.a = 0;
                    coinImage.cachedSpriteRenderer.color = baseColor;
                    SetState(ObjectState.Inactive);
                    m_deltaTimeForHide = 0;
                }
                else
                {
                    updateColor = baseColor;
                    updateColor.a -= m_deltaTimeForHide;
                    coinImage.cachedSpriteRenderer.color = updateColor;
                    m_deltaTimeForHide += Time.deltaTime * hideSpeed;
                }
            }
        }
    }

    /// <summary>
    /// Moves the whole object linearly from coinBasePos toward coinTargetPos; at getCoinSpeed 1.5
    /// the flight takes about 0.67 s.
    /// </summary>
    private void _UpdateGetCoin()
    {
        if (!isGet)
            return;
        cachedTransform.localPosition = coinBasePos + ((coinTargetPos - coinBasePos) * m_deltaTimeForGetCoin);

        if (m_deltaTimeForGetCoin >= 1)
        {
            //골드를 획득했습니다.
            GameManager.gold += faceValue * (GameManager.Instance.isDoubleCoin?2:1);
            GameManager.Instance.SaveData();

            // The tutorial step fires once gold reaches 2 and has not yet been marked as swiped.
            if (GameManager.gold >= 2 && m_tutorial.isPlay && !m_tutorial.isFirstCoinSwiped)
            {
                m_tutorial.FirstCoinSwiped();
            }

            m_ingameUIManager.SetCoin(GameManager.gold);

            m_deltaTimeForGetCoin = 0;
            SetState(ObjectState.Inactive);
             

            // 소지하고 있는 골드에 따른 가격정보 체크
            m_ingameUIManager.checkUpgradeCoin();
            m_ingameUIManager.checkAvilAlter();
            m_ingameUIManager.EnableQuickButton();

            m_uiHouseMenu.SetDisableBlock();
            GameManager.Instance.SaveData();
        }
        else
        {
            m_deltaTimeForGetCoin += Time.deltaTime * getCoinSpeed;
        }
    }
    /// <summary>
    /// Turns 4 degrees per frame rather than per second, so the spin speed follows the frame rate;
    /// no turn happens while the game is paused at timeScale 0.
    /// </summary>
    private void _UpdateRotation()
    {
        if (!isRotate)
            return;

        if(Time.timeScale!=0)
            coinImage.cachedTransform.Rotate(Vector3.up * 4);
    }

    /// <summary>
    /// Moves only the coin child: x grows linearly from 0 to rndPosX, and y follows the shared
    /// spawn curve; at moveSpeed 2 the arc lasts 0.5 s.
    /// </summary>
    private void _UpdateSpawnCoin()
    {
        if (!isMove)
            return;

        coin.localPosition = new Vector3(rndPosX*m_deltaTime, spawnCurve.Evaluate(m_deltaTime), -0.1f);

        if (m_deltaTime >= 1)
        {
            m_deltaTime = 0;
            isMove = false;
            // Snaps to the exact landing point, because the last progress value can pass 1.
            coin.localPosition = new Vector3(rndPosX, -0.3f, -0.1f);

            //Hide 시작
            isHide = true;
            hideStartTime = Time.time;
            m_deltaTimeForHide = 0;

        }
        else
        {
            m_deltaTime += Time.deltaTime * moveSpeed;
        }
    }

    /// <summary>
    /// Activating the coin picks its landing offset and restarts rotation and the arc from the
    /// current progress values; it does not reset those values, which DefaultSetting does.
    /// </summary>
    public override void SetState(ObjectState state)
    {
        base.SetState(state);
        cachedGameObject.SetActive(state == ObjectState.Active);

        if (state == ObjectState.Active)
        {
            baseColor = Color.white;
            rndPosX = Util.RandFloat(-0.3f, 0.3f);

            // 현재 캐릭터 방향에 따라서 코인 생성위치가 정해집니다.
            if (CharacterManager.Instance.characters[0].cachedSpriteAnimation.currentAnimState != CharacterAnimation.AnimationState.DownDigging)
            {
                if (CharacterManager.Instance.moveDir == CharacterManager.Direction.Left && CharacterManager.Instance.arrange == CharacterManager.Arrangement.Normal)
                {
                    rndPosX = Util.RandFloat(-0.3f, 1f);
                }
                else if (CharacterManager.Instance.moveDir == CharacterManager.Direction.Right && CharacterManager.Instance.arrange == CharacterManager.Arrangement.Normal)
                {
                    rndPosX = Util.RandFloat(-1f, 0.3f);
                }
            }

            if (m_tutorial.isPlay == true)
            {
                // The static value flips sign on every tutorial spawn, and a new magnitude is
                // drawn only when it is positive. Starting at 0.18, the first spawn draws, say,
                // 0.2 and lands at -0.2, and the next lands at +0.2.
                if (randPosXforTutorial > 0) // 코인 나타나는 위치 강제 조정
                {
                    randPosXforTutorial = Util.RandFloat(0.135f, 0.22f);
                }

                randPosXforTutorial *= -1;
                rndPosX = randPosXforTutorial;
            }


            spawnCurve = m_CoinManager.coinSpawnCurve;
            coinImage.cachedSpriteRenderer.color = baseColor;

            isMove = true;
            isRotate = true;
        }
        else
        {
            // Clearing every flag makes a recycled coin start without an old pickup, fade or bonus
            // mark.
            isGet = false;
            isMove = false;
            isRotate = false;
            isHide = false;
            isBonusCoin = false;
        }
    }

    /// <summary>
    /// Starting a pickup cancels the arc and the fade mid-way; the flight begins wherever the
    /// object is now.
    /// </summary>
    public void GetCoin()
    {
        
        isMove = false;
        isGet = true;
        isHide = false;
        coinBasePos = cachedTransform.localPosition;
        coinTargetPos = m_GameManager.GetCoinUIPos();
    }

    public void DefaultSetting()
    {
        m_deltaTime = 0;
        m_deltaTimeForGetCoin = 0;
        coin.localPosition = new Vector3(0, 0, -0.1f);
    }

    /// <summary>
    /// Pet Id 0 collects coins within 0.52 of itself; near the edges, where local x is at or beyond
    /// ±2.2, the reach grows to 0.8.
    /// </summary>
    public void _UpdateAutoSweepCoin()
    {
        if(CharacterManager.Instance.pet != null && CharacterManager.Instance.pet.Id == 0)
        {
            float range = 0.52f;
            dis = Vector2.Distance(coin.position, CharacterManager.Instance.pet.transform.position);
    
            if (transform.localPosition.x >= 2.2f || transform.localPosition.x <= -2.2f)
            {
                range = 0.8f;
            }
            if (dis <= range && !isGet)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCoin);
                GetCoin();
                CharacterManager.Instance.pet.PlaySkillAnim();
            }
        }
    }
    /// <summary>
    /// Static, so all coins share it and the tutorial alternation spans successive spawns.
    /// </summary>
    static private float randPosXforTutorial = 0.18f;
}
