/*
 * Animates a horizontally scrollable stage menu. On start it scatters eleven pooled clouds over
 * the min–max area and runs two per-frame coroutines. One adds clouds at random 1–1.5 second
 * intervals, and the other drags the content with inertia. Low-end devices skip all of this,
 * including scrolling.
 */
using UnityEngine;
using System.Collections;

public class StageMenuScroll : ObjectBase {

    public Camera uiCamera;
    public Transform contentTransform;

    public Vector2 min;
    public Vector2 max;

    private bool m_isScrolling = false;

    void Start() {

        if (GameManager.Instance.isLowEndDevice)
        {
            return;
        }
        for (int i = 0; i < 11; i++)
        {
            ObjectPool.Spawn("@StageScrollCloud", new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y)), contentTransform).GetComponent<Cloud>().setCloud((int)BackgroundManager.CurrentTheme);
        }
        StartCoroutine("cloudSpawnUpdate");
        StartCoroutine("scrollUpdate");
    }

    IEnumerator cloudSpawnUpdate()
    {
        float spawnTimer = 0f;
        float spawnRandomTime = Random.Range(1f, 1.5f);
        while (true)
        {
            spawnTimer += Time.deltaTime;
            // The timer keeps growing while the pool is full or the stage menu is hidden, so a
            // cloud appears on the first frame both conditions clear.
            if (spawnTimer >= spawnRandomTime && !Singleton<ObjectPool>.instance.IsFull("@StageScrollCloud") && IngameUIManager.Instance.isStageMenu)
            {
                spawnTimer = 0f;
                spawnRandomTime = Random.Range(1f, 1.5f);
                ObjectPool.Spawn("@StageScrollCloud", new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y)), contentTransform).GetComponent<Cloud>().setCloud((int)BackgroundManager.CurrentTheme);

            }
            yield return null;
        }
    }

    /// <summary>
    /// Static and shared across instances; it is set true on each release and set false once a drag
    /// moves at least 0.025 world units in one frame.
    /// </summary>
    public static bool isCanClick = false;

    IEnumerator scrollUpdate()
    {
        Vector2 mouseOriginPosition = uiCamera.ScreenToWorldPoint(Input.mousePosition);
        Vector2 prevMousePosition   = Vector2.zero;
        Vector2 currentMousePosition = Vector2.zero;
        float lastVelocity = 0f;
        while (true)
        {
            Vector2 contentLocalPosition = contentTransform.localPosition;
            if (Input.GetMouseButtonDown(0))
            {
                mouseOriginPosition = uiCamera.ScreenToWorldPoint(Input.mousePosition);
                prevMousePosition   = mouseOriginPosition;
                // A zero direction makes the ray a point test, so dragging starts only when the
                // press lands on a collider in ScrollLayer.
                RaycastHit2D hitInformation = Physics2D.Raycast(mouseOriginPosition, Vector3.zero, Mathf.Infinity, 1 << LayerMask.NameToLayer("ScrollLayer"));
                if (hitInformation.transform != null)
                {
                    m_isScrolling = true;
                }
                else
                {
                    m_isScrolling = false;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                m_isScrolling = false;
                isCanClick = true;
            }
            if (m_isScrolling)
            {
                currentMousePosition = uiCamera.ScreenToWorldPoint(Input.mousePosition);
                if (currentMousePosition != prevMousePosition)
                {
                    contentLocalPosition.x += currentMousePosition.x - prevMousePosition.x;
                    // The last frame's movement is kept as the release velocity for inertia.
                    lastVelocity = currentMousePosition.x - prevMousePosition.x;
                    if (Mathf.Abs(lastVelocity) >= 0.025f && isCanClick)
                    {
                        isCanClick = false;
                    }
                    prevMousePosition = currentMousePosition;
                }
            }
            else
            {
                // After release the velocity decays each frame; at 60 fps it is multiplied by 1 -
                // 8/60, so a 0.1 step becomes about 0.087 on the next frame.
                lastVelocity = Mathf.Lerp(lastVelocity, 0f, Time.deltaTime * 8f);
                contentLocalPosition.x += lastVelocity;
            }
            // Clamping the position does not reset lastVelocity, which keeps decaying while the
            // content is pressed against the limit.
            contentLocalPosition.x = Mathf.Clamp(contentLocalPosition.x, -1.2f, 1.2f);
            contentTransform.localPosition = contentLocalPosition;
            yield return null;
        }
    }
}
