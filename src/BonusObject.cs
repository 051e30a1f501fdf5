/*
 * A treasure box dropped by broken blocks. After Set, Update plays a rise along bonusSpawnCurve
 * lasting about half a second at moveSpeed 2, waits hideTime seconds, fades the box's alpha over
 * about one second and then deactivates itself. SetState for any state other than Active stops the
 * hiding and restores baseColor, so a reused box starts opaque. RandomSpawn picks the box sprite
 * and crystal count.
 */
using UnityEngine;

public class BonusObject : ObjectBase
{
    public Color baseColor;

    public int crystal;

    public AnimationCurve bonusSpawnCurve;

    private float m_deltaTime = 0;
    public Transform bonus;
    public ObjectBase bonusBox;
    private bool isSpawn = false;
    private bool isHide = false;

    /// <summary>
    /// Seconds between the end of the rise and the start of the fade.
    /// </summary>
    private float hideTime = 13;
    private float hideStartTime;
    private float hideSpeed = 1f;
    private float m_deltaTimeForHide = 0f;

    private float moveSpeed = 2f;

    void Update()
    {
        _UpdateSpawn();
        _UpdateHideBox();
    }

    private void _UpdateHideBox()
    {
        if(isHide == false)
        {
            return;
        }

        if(Time.time - hideStartTime > hideTime)
        {
            if(m_deltaTimeForHide >= 1f)
            {

                bonusBox.cachedSpriteRenderer.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0);
                SetState(ObjectState.Inactive);
                m_deltaTimeForHide = 0;
            }
            else
            {
                // Alpha falls by m_deltaTimeForHide, which grows by about 1 per second at
                // hideSpeed 1, so the box is transparent when the branch above deactivates it.
                bonusBox.cachedSpriteRenderer.color = new Color(baseColor.r, baseColor.g, baseColor.b, baseColor.a - m_deltaTimeForHide);
                m_deltaTimeForHide += Time.deltaTime * hideSpeed;
            }
        }
    }

    private void _UpdateSpawn()
    {
        if (isSpawn == false)
        {
            return;
        }

        // The curve is sampled over normalized time 0–1 and moves the child relative to the box's
        // position.
        bonus.localPosition = new Vector3(0, bonusSpawnCurve.Evaluate(m_deltaTime), 0);

        if (m_deltaTime >= 1)
        {
            m_deltaTime = 0;

            isSpawn = false;
            // Final resting offset once the curve finishes; the hide timer starts here.
            bonus.localPosition = new Vector3(0, -0.1f, 0);
            isHide = true;
            hideStartTime= Time.time ;
            m_deltaTimeForHide = 0f;
        }
        else
        {
            m_deltaTime += Time.deltaTime * moveSpeed;
        }
    }

    public void Set(Vector3 pos)
    {
        isSpawn = true;
        cachedTransform.localPosition = pos;
    }

    public override void SetState(ObjectState state)
    {
        base.SetState(state);

        switch (state)
        {
            case ObjectState.Active:
                break;
            default:
                isHide = false;
                bonusBox.cachedSpriteRenderer.color = baseColor;
                break;
        }
    }

    /// <summary>
    /// Stopping first makes the click animation restart from the beginning on repeated clicks.
    /// </summary>
    public void Click()
    {
        bonusBox.cachedAnimation.Stop();
        bonusBox.cachedAnimation.Play("ClickTreasureBox");
    }

    /// <summary>
    /// A roll of 0 uses TeasureBox[0] with crystal 0. Otherwise the stage decides: stages 1–2 give
    /// 1; stage 3 gives 1 or 2; later stages give 1 when rand3 &gt; 5, 2 for 3–5, and 3 otherwise.
    /// In every case the sprite index equals the crystal count.
    /// </summary>
    public void RandomSpawn()
    {
        int rand = Util.Rand(0, 1);
        if (rand == 0)
        {
            bonusBox.cachedSpriteRenderer.sprite = ThemeManager.Instance.TeasureBox[rand];
            crystal = 0;
        }
        else
        {
            switch (GameManager.stage)
            {
                case 1:
                case 2:
                    bonusBox.cachedSpriteRenderer.sprite = ThemeManager.Instance.TeasureBox[1];
                    crystal = 1;
                    break;
                case 3:
                    int rand2 = Util.Rand(0, 1);
                    if (rand2 == 0)
                    {
                        bonusBox.cachedSpriteRenderer.sprite = ThemeManager.Instance.TeasureBox[1];
                        crystal = 1;
                    }
                    else
                    {
                        bonusBox.cachedSpriteRenderer.sprite = ThemeManager.Instance.TeasureBox[2];
                        crystal = 2;
                    }

                    break;
                default:
                    int rand3 = Util.Rand(0, 10);
                    if (rand3 > 5)
                    {
                        bonusBox.cachedSpriteRenderer.sprite = ThemeManager.Instance.TeasureBox[1];
                        crystal = 1;
                    }
                    else if (rand3 > 2)
                    {
                        bonusBox.cachedSpriteRenderer.sprite = ThemeManager.Instance.TeasureBox[2];
                        crystal = 2;
                    }
                    else
                    {
                        bonusBox.cachedSpriteRenderer.sprite = ThemeManager.Instance.TeasureBox[3];
                        crystal = 3;
                    }

                    break;
            }
        }
    }
}
