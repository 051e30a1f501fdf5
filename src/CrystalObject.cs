/*
 * Runs one pooled crystal like a coin. It arcs out over 0.5 s, spins, and fades 15 s after
 * landing. A touch within 0.35 sends it to the crystal UI position, where it adds exactly 1
 * crystal and deactivates. Update is not gated on state; deactivation disables the GameObject, and
 * Unity does not call Update on inactive objects.
 */
using UnityEngine;

public class CrystalObject : ObjectBase
{
    private UI2DTouchSensor m_Sensor;

    // Hide
    private bool isHide = false;
    private float hideStartTime;
    private float hideTime = 15.0f;
    private float hideSpeed = 1.0f;
    private float m_deltaTimeForHide = 0;

    private float dis;
    /// <summary>
    /// The colour restored on deactivation and the starting point of the fade; the fade subtracts
    /// from its alpha.
    /// </summary>
    public Color baseColor;

    private Vector3 crystalBasePos;
    private Vector3 crystalTargetPos;
    public bool isGet = false;
    private float m_deltaTimeForGetCrystal;
    private float getCrystalSpeed = 2.0f;

    private AnimationCurve spawnCurve;
    private float spawnStartTime;
    private float m_deltaTime;
    private float moveSpeed = 2.0f;

    private float rndPosX;

    public Transform crystal;
    public ObjectBase crystalImage;

    private bool isMove;
    private bool isRotate;

    private void Awake()
    {
        m_Sensor = CameraManager.Instance.mainCam.GetComponent<UI2DTouchSensor>();
        SetState(ObjectState.Inactive);
    }

    /// <summary>
    /// The touch check runs before the arc step, so a crystal touched mid-arc stops moving the same
    /// frame.
    /// </summary>
    private void Update()
    {
         CrystalDistance(m_Sensor.touchScreenPosition);
         _UpdateSpawnCrystal();
         _UpdateGetCrystal();
         _UpdateHideCrystal();
         _UpdateRotation();
        
    }
    public void CrystalDistance(Vector2 pos)
    {
        dis = Vector2.Distance(crystal.position, pos);
        if (dis <= 0.35f && !isGet)
        {
            AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCrystal);
            GetCrystal();
        }
    }

    /// <summary>
    /// After 15 s, alpha falls from baseColor.a by the fade progress; at hideSpeed 1 that takes
    /// about 1 s.
    /// </summary>
    private void _UpdateHideCrystal()
    {
        if (!isHide)
            return;
        //Hide
        if (Time.time - hideStartTime > hideTime)
        {
            if (m_deltaTimeForHide >= 1)
            {
                crystalImage.cachedSpriteRenderer.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0);
                SetState(ObjectState.Inactive);
                m_deltaTimeForHide = 0;
            }
            else
            {
                crystalImage.cachedSpriteRenderer.color = new Color(baseColor.r, baseColor.g, baseColor.b, baseColor.a - m_deltaTimeForHide);
                m_deltaTimeForHide += Time.deltaTime * hideSpeed;
            }
        }
    }

    private void _UpdateGetCrystal()
    {
        if (!isGet)
            return;

        // At getCrystalSpeed 2 the flight to the counter lasts about 0.5 s.
        cachedTransform.localPosition = crystalBasePos + ((crystalTargetPos - crystalBasePos) * m_deltaTimeForGetCrystal);

        if (m_deltaTimeForGetCrystal >= 1)
        {
            GameManager.crystal += 1;
            IngameUIManager.Instance.SetCrystal(GameManager.crystal);
            
            m_deltaTimeForGetCrystal = 0;
            SetState(ObjectState.Inactive);
        }
        else
        {
            m_deltaTimeForGetCrystal += Time.deltaTime * getCrystalSpeed;
        }
    }
    private void _UpdateRotation()
    {
        if (!isRotate)
            return;
        if (Time.timeScale != 0)
        crystalImage.cachedTransform.Rotate(Vector3.up * 4);
    }

    private void _UpdateSpawnCrystal()
    {
        if (!isMove)
            return;

        // x grows linearly to rndPosX, and y follows the coin spawn curve from CoinManager.
        crystal.localPosition = new Vector3(rndPosX * m_deltaTime, spawnCurve.Evaluate(m_deltaTime), -0.1f);

        if (m_deltaTime >= 1)
        {
            m_deltaTime = 0;
            isMove = false;
            crystal.localPosition = new Vector3(rndPosX, -0.3f, -0.1f);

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

    public override void SetState(ObjectState state)
    {
        base.SetState(state);
        cachedGameObject.SetActive(state == ObjectState.Active);
        if (state == ObjectState.Active)
        {
            rndPosX = Util.RandFloat(-0.3f, 0.3f);
            spawnCurve = CoinManager.Instance.coinSpawnCurve;
            // A reused crystal starts its arc and its flight from the beginning.
            m_deltaTime = 0;
            m_deltaTimeForGetCrystal = 0;

            isMove = true;
            isRotate = true;
        }
        else
        {
            isGet = false;
            isMove = false;
            isRotate = false;
            isHide = false;

            // Restores the full colour, so the next activation does not start faded.
            crystalImage.cachedSpriteRenderer.color = baseColor;
        }
    }

    /// <summary>
    /// Starts the flight from the current position, cancelling the arc and the fade.
    /// </summary>
    public void GetCrystal()
    {
        isMove = false;
        isGet = true;
        isHide = false;
        crystalBasePos = cachedTransform.localPosition;
        crystalTargetPos = GameManager.Instance.GetCrystalUIPos();
    }
}
