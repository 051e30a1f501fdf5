/*
 * Fades a set of sprite renderers and text meshes in or out by animating only their alpha between
 * zero and the colors they had when first collected. init gathers the targets once, from the
 * assigned arrays or else from all children, and stores each with its original color. playFade,
 * fadeIn and fadeOut each restart a single alphaUpdate coroutine. That coroutine runs for two
 * seconds and, when fading out, ends by calling the overridable fadeOutEvent, which by default
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteFade : MonoBehaviour 
{
    /// <summary>
    /// When true, every enable of the object starts a fade-in, so reactivating it replays the fade.
    /// </summary>
    public bool isOnEnable = false;

    protected UnityEngine.GameObject m_cachedGameObject = null;
    /// <summary>
    /// One entry per target, holding either a sprite renderer or a text mesh plus its color at
    /// collection time; it stays null until init runs and is never rebuilt afterwards.
    /// </summary>
    protected List<SpriteRendererColorData> m_spriteRendererDataList;

    /// <summary>
    /// Leave empty to let init collect every SpriteRenderer on this object and its children; a
    /// non-empty array replaces that search.
    /// </summary>
    public SpriteRenderer[] spritedataList;
    public TextMesh[] textdataList;

    public float fadeInSpeed = 2f;
    public float fadeOutSpeed = 5f;

    protected virtual void Awake()
    {
        m_cachedGameObject  = this.gameObject;
        init();
    }
    void OnEnable()
    {
        if (isOnEnable)
        {
            playFade(true);
        }
    }
    /// <summary>
    /// Restores every target to its recorded color at once without stopping a running fade, so a
    /// fade still in progress keeps changing the colors on following frames.
    /// </summary>
    public void resetColor()
    {
        init();
        for(int i = 0 ; i < m_spriteRendererDataList.Count ; i++)
        {
            if(m_spriteRendererDataList[i].spriteRenderer != null)
            {
                m_spriteRendererDataList[i].spriteRenderer.color = m_spriteRendererDataList[i].originColor;
            }
            else if(m_spriteRendererDataList[i].textMesh != null)
            {
                m_spriteRendererDataList[i].textMesh.color = m_spriteRendererDataList[i].originColor;
            }
        }
    }
    /// <summary>
    /// Builds the list only on the first call and returns at once on later calls, so the original
    /// colors are those seen at that first call, normally in Awake. Sprite renderers are added
    /// before text meshes.
    /// </summary>
    private void init()
    {
        if(m_spriteRendererDataList != null)
        {
            return;
        }

        m_spriteRendererDataList = new List<SpriteRendererColorData>();
        SpriteRenderer[] spriteRendererList = null;
        TextMesh[] textMeshList             = null;
        if(spritedataList.Length == 0)
        {
            spriteRendererList = transform.GetComponentsInChildren<SpriteRenderer>();
        }
        else
        {
            spriteRendererList = spritedataList;
        }
        if (textdataList.Length == 0)
        {
            textMeshList = transform.GetComponentsInChildren<TextMesh>();
        }
        else
        {
            textMeshList = textdataList;
        }
        for(int i = 0 ; i < spriteRendererList.Length ; i++)
        {
            m_spriteRendererDataList.Add(new SpriteRendererColorData(spriteRendererList[i], null, spriteRendererList[i].color));
        }
        for (int i = 0; i < textMeshList.Length; i++)
        {
            m_spriteRendererDataList.Add(new SpriteRendererColorData(null, textMeshList[i], textMeshList[i].color));
        }
    }

    public void fadeIn()
    {
        init();
        // Unity cannot start a coroutine on an inactive object, so activation must come before
        // StartCoroutine.
        if (!m_cachedGameObject.activeSelf)
        {
            m_cachedGameObject.SetActive(true);
        }
        // Stopping by name first keeps a single alphaUpdate running; string-based StopCoroutine
        // only affects coroutines started by that string, which is how every start in this class
        // is made.
        StopCoroutine("alphaUpdate");
        StartCoroutine("alphaUpdate", true);
    }

    /// <summary>
    /// Unlike fadeIn, this does not call init or activate the object, so it relies on Awake having
    /// already built the list.
    /// </summary>
    public void fadeOut()
    {
        StopCoroutine("alphaUpdate");
        StartCoroutine("alphaUpdate", false);
    }

    /// <summary>
    /// The object is activated only when isFadeIn is true, as alphaUpdate fades it in.
    /// </summary>
    public void playFade(bool isFadeIn)
    {
        init();
        if (isFadeIn && !m_cachedGameObject.activeSelf)
        {
            m_cachedGameObject.SetActive(true);
        }
        StopCoroutine("alphaUpdate");
        StartCoroutine("alphaUpdate", isFadeIn);
    }

    /// <summary>
    /// Snaps every target to its start color, then each frame moves the current color a fraction
    /// deltaTime * speed of the remaining way to the target, giving an eased curve that never lands
    /// exactly. At 60 fps with fadeInSpeed 2, each frame keeps about 0.967 of the gap, so after 120
    /// frames roughly 1.7% of the alpha gap remains; with fadeOutSpeed 5 it shrinks to about
    /// 0.003%.
    /// </summary>
    private IEnumerator alphaUpdate(bool isFadeIn)
    {
        float timer = 0f;
        // Fade-in starts from fully transparent with the original RGB, so only alpha animates.
        if (isFadeIn)
        {
            for (int i = 0; i < m_spriteRendererDataList.Count; i++)
            {
                if (m_spriteRendererDataList[i].spriteRenderer != null)
                {
                    m_spriteRendererDataList[i].spriteRenderer.color = new Color(m_spriteRendererDataList[i].originColor.r,
                                                                                 m_spriteRendererDataList[i].originColor.g,
                                                                                 m_spriteRendererDataList[i].originColor.b,
                                                                                 0f);
                }
                else if (m_spriteRendererDataList[i].textMesh != null)
                {
                    m_spriteRendererDataList[i].textMesh.color = new Color(m_spriteRendererDataList[i].originColor.r,
                                                                           m_spriteRendererDataList[i].originColor.g,
                                                                           m_spriteRendererDataList[i].originColor.b,
                                                                           0f);
                }
            }
        }
        else
        {
            // Fade-out always starts from the original color, so calling it during a fade-in makes
            // the targets jump to full color first.
            for (int i = 0; i < m_spriteRendererDataList.Count; i++)
            {
                if (m_spriteRendererDataList[i].spriteRenderer != null)
                {
                    m_spriteRendererDataList[i].spriteRenderer.color = m_spriteRendererDataList[i].originColor;
                }
                else if (m_spriteRendererDataList[i].textMesh != null)
                {
                    m_spriteRendererDataList[i].textMesh.color = m_spriteRendererDataList[i].originColor;
                }
            }
        }

        while (true)
        {
            if (isFadeIn)
            {
                for (int i = 0; i < m_spriteRendererDataList.Count; i++)
                {

                    if (m_spriteRendererDataList[i].spriteRenderer != null)
                    {
                        // The current color is read back from the renderer each frame, so the lerp
                        // compounds on the previous frame's result.
                        m_spriteRendererDataList[i].spriteRenderer.color = Color.Lerp(m_spriteRendererDataList[i].spriteRenderer.color, 
                                                                                      m_spriteRendererDataList[i].originColor,
                                                                                      Time.deltaTime * fadeInSpeed);
                    }
                    else if (m_spriteRendererDataList[i].textMesh != null)
                    {
                        m_spriteRendererDataList[i].textMesh.color = Color.Lerp(m_spriteRendererDataList[i].textMesh.color, 
                                                                                m_spriteRendererDataList[i].originColor,
                                                                                Time.deltaTime * fadeInSpeed);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_spriteRendererDataList.Count; i++)
                {
                    if (m_spriteRendererDataList[i].spriteRenderer != null)
                    {
                        m_spriteRendererDataList[i].spriteRenderer.color = Color.Lerp(m_spriteRendererDataList[i].spriteRenderer.color, 
                                                                                      new Color(m_spriteRendererDataList[i].originColor.r,
                                                                                                 m_spriteRendererDataList[i].originColor.g,
                                                                                                 m_spriteRendererDataList[i].originColor.b,
                                                                                                 0f),
                                                                                      Time.deltaTime * fadeOutSpeed);

                    }
                    else if (m_spriteRendererDataList[i].textMesh != null)
                    {
                        m_spriteRendererDataList[i].textMesh.color = Color.Lerp(m_spriteRendererDataList[i].textMesh.color,
                                                                                new Color(m_spriteRendererDataList[i].originColor.r,
                                                                                          m_spriteRendererDataList[i].originColor.g,
                                                                                          m_spriteRendererDataList[i].originColor.b,
                                                                                          0f), 
                                                                                Time.deltaTime * fadeOutSpeed);
                    }
                }
            }
            timer += Time.deltaTime;
            // The two-second limit is independent of fadeInSpeed and fadeOutSpeed; a lower speed
            // leaves the fade less complete when it stops rather than making it last longer.
            if (timer >= 2f)
            {
                if (!isFadeIn)
                {
                    // Only fade-outs notify; a finished fade-in just ends the coroutine.
                    fadeOutEvent();
                }
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Subclasses can override this to react differently when a fade-out ends; the default
    /// deactivates the object, which also stops its coroutines.
    /// </summary>
    protected virtual void fadeOutEvent()
    {
        gameObject.SetActive(false);
    }
}
