/*
 * A singleton that moves the camera rig through a small state machine each frame while isMove is
 * set. DigStart and DigStartOnRails set mainCam's local y to 4.8 times digStart evaluated over
 * normalized time. DigStart then goes straight to Digging, which smoothly follows the character's
 * height. DigStartOnRails goes to Wait, which after 2 seconds either starts CharacterManager's
 * SkipLines coroutine or switches to Digging. SetState(Normal) stops movement and puts mainCam
 * back at its resting offset.
 */
using UnityEngine;

public class CameraManager : ObjectBase
{
    private static CameraManager m_instance;
    public static CameraManager Instance                                { get { return m_instance; } }

    public CameraState currentCameraState;

    public AnimationCurve digStart;

    private bool isMove;
    private float m_deltaTime = 0;
    public CameraObject mainCam;
    public float startSpeed = 1f;

    private void Awake()
    {
        m_instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        _UpdateCameraPosition();
    }

    private void _UpdateCameraPosition()
    {
        if (isMove == false)
        {
            return;
        }

        var pos = cachedTransform.localPosition;

        switch (currentCameraState)
        {
            case CameraState.Normal:
                break;
            case CameraState.DigStart:
                {
                    // At startSpeed 1 the curve runs over about one second; the final sample is
                    // taken with m_deltaTime at 1 or more before the timer resets.
                    Vector3 camOffset = new Vector3(0, 4.8f * this.digStart.Evaluate(m_deltaTime), -10);

                    if (m_deltaTime >= 1f)
                    {
                        m_deltaTime = 0f;
                        currentCameraState = CameraState.Digging;

                    }
                    else
                    {
                        m_deltaTime += Time.deltaTime * startSpeed;
                    }

                    mainCam.cachedTransform.localPosition = camOffset;
                }
                break;
            case CameraState.DigStartOnRails:
                {
                    Vector3 camOffset = new Vector3(0, 4.8f * this.digStart.Evaluate(m_deltaTime), -10);

                    if (m_deltaTime >= 1f)
                    {
                        m_deltaTime = 0f;
                        currentCameraState = CameraState.Wait;

                    }
                    else
                    {
                        m_deltaTime += Time.deltaTime * startSpeed;
                    }

                    mainCam.cachedTransform.localPosition = camOffset;
                }
                break;
            case CameraState.Wait:
                // Wait reuses m_deltaTime, which DigStartOnRails reset to 0, as a 2-second timer.
                // If the stage's block count is over 28, SkipLines starts and the state stays Wait
                // with the timer reset.
                if (m_deltaTime >= 2f)
                {
                    if (GameManager.blockCounts[GameManager.stage - 1] > 28)
                    {
                        CharacterManager.Instance.StartCoroutine("SkipLines");
                    }
                    else
                    {
                        currentCameraState = CameraState.Digging;
                    }

                    m_deltaTime = 0f;

                }
                else
                {
                    m_deltaTime += Time.deltaTime;
                }
                break;
            case CameraState.Digging:
                Vector3 characterPos = CharacterManager.Instance.cachedTransform.localPosition;
                // Eases the rig's y toward the character's y at rate deltaTime * 2, keeping x and
                // z.
                cachedTransform.localPosition = Vector3.Lerp(cachedTransform.localPosition, new Vector3(pos.x, characterPos.y, pos.z), Time.deltaTime * 2f);
                break;
        }
    }

    /// <summary>
    /// Only Normal stops movement. Every other state, including End, sets isMove; End has no case
    /// in the update, so it moves nothing. m_deltaTime is not reset here.
    /// </summary>
    public void SetState(CameraState state)
	{
		currentCameraState = state;
		switch(state)
		{
            case CameraState.Normal:    
                Stop();
                isMove = false;
                break;

            default:
                isMove = true;

                break;
		}
	}
	
	public void Stop()
	{
        mainCam.cachedTransform.localPosition = new Vector3(0, 4.8f, -10);
	}

    public enum CameraState
    {
        Normal,
        DigStart,
        DigStartOnRails,
        Wait,
        Digging,
        End,
    }
}
