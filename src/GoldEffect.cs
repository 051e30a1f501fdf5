/*
 * Flies a pooled gold sprite toward the in-game coin counter and credits its value on arrival.
 * setGoldEffect stores the amount and speed, captures the counter's position once and restarts
 * flyUpdate; on arrival the coroutine plays a coin sound, adds to GameManager.gold, refreshes the
 * UI and recycles the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GoldEffect : ObjectBase
{
	private Vector2 m_targetPosition;
    private int m_increaseValue;
    private float m_speed;

    public void setGoldEffect(int value = 0, float speed = 5)
    {
        m_speed = speed;
        m_increaseValue = value;
        m_targetPosition = IngameUIManager.Instance.goldObjectTransform.position;
        StopAllCoroutines();
        StartCoroutine("flyUpdate");
    }


    IEnumerator flyUpdate()
    {
        while (true)
        {
            Vector2 currentPos = cachedTransform.position;
            // Each frame covers a deltaTime*speed fraction of the remaining gap, so the sprite
            // eases in and the 0.03 threshold ends the flight.
            currentPos = Vector2.Lerp(currentPos, m_targetPosition, Time.deltaTime * m_speed);
            cachedTransform.position = currentPos;

            float distance = Vector2.Distance(currentPos, m_targetPosition);
            if (distance <= 0.03f)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCoin, true);
                GameManager.gold += m_increaseValue;
                IngameUIManager.Instance.SetCoin(GameManager.gold);
                ObjectPool.Recycle(name, cachedGameObject);
                break;
            }
            yield return null;
        }
    }
}
