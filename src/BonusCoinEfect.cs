/*
 * A pooled floating "+N" coin text that pops up, drifts sideways, falls under gravity and fades
 * out. setBonusCoin resets every fade target inherited from SpriteFade to opaque white and starts
 * coinUpdate; if the object is inactive, where a coroutine cannot start, it returns the object to
 * ObjectPool at once. coinUpdate moves the text each frame, starts the fade after a random
 * lifetime, and recycles the object after 3 seconds. fadeOutEvent also recycles it, so whichever
 * comes first returns it to the pool.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 블럭을 깰때 나오는 이펙트 스크립트
/// </summary>
public class BonusCoinEfect : SpriteFade 
{
	public TextMesh coinText;
	/// <summary>
	/// Starting upward step, added to y once per frame rather than scaled by deltaTime.
	/// </summary>
	public float baseSpeed;
	/// <summary>
	/// Per-second decrease of jumpSpeed, so the rise slows and turns into a fall.
	/// </summary>
	public float gravity;
	private float jumpSpeed;
    private Transform m_cachedTransform = null;

    protected override void Awake()
    { 
        base.Awake();
        m_cachedTransform = transform;
    }

    public void setBonusCoin(int value)
    {
		coinText.text = "+"+value.ToString();
		// Each coin gets 85–110% of baseSpeed, so several coins spread apart.
		jumpSpeed = baseSpeed * Random.Range(0.85f, 1.1f);

         for(int i = 0; i < m_spriteRendererDataList.Count; ++i)
         {
            if (m_spriteRendererDataList[i].spriteRenderer != null)
            {
                m_spriteRendererDataList[i].spriteRenderer.color = new Color(1f, 1f, 1f, 1f);
            }
            else if (m_spriteRendererDataList[i].textMesh != null)
            {
                m_spriteRendererDataList[i].textMesh.color = new Color(1f, 1f, 1f, 1f);
            }
         }

         if (m_cachedGameObject.activeInHierarchy == true && m_cachedGameObject.activeSelf == true)
         {
            StopAllCoroutines();
            StartCoroutine("coinUpdate");
         }
         else
         {
            ObjectPool.Recycle(name, m_cachedGameObject);
         }
    }

    IEnumerator coinUpdate()
    {
        float alphaTimer = 0f;
        bool isAlphaOn = false;
        Vector2 position = m_cachedTransform.position;
        // Horizontal target between -0.15 and +0.1 from the start; the Lerp by deltaTime * 3 eases
        // toward it each frame.
        float targetX = position.x + Random.Range(-0.15f, 0.1f);
        float lifeTime = Random.Range(0.4f, 0.6f);
        
		while(true)
		{
            position = m_cachedTransform.position;
            position.y += jumpSpeed;
            position.x = Mathf.Lerp(position.x, targetX, Time.deltaTime * 3);
			jumpSpeed -= gravity * Time.deltaTime;
            m_cachedTransform.position = position;

            alphaTimer += Time.deltaTime;

            if (alphaTimer >= lifeTime)
            {
                // isAlphaOn makes sure playFade is started only once.
                if (isAlphaOn == false)
                {
                    playFade(false);
                    isAlphaOn = true;
                }
            }

			// This hard limit recycles the object even if the fade has not yet finished.
			if(alphaTimer >= 3f)
			{
                ObjectPool.Recycle(name, m_cachedGameObject);
                break;
            
			}
			
			yield return null;
		}
    }

    protected override void fadeOutEvent()
    {
        ObjectPool.Recycle(name, m_cachedGameObject);
    }
}
