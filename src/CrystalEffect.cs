/*
 * Flies a pooled crystal effect to the crystal counter on screen. It then adds one crystal,
 * updates the UI and recycles itself.
 */
using UnityEngine;
using System.Collections;

public class CrystalEffect : ObjectBase
{
    private Vector2 m_targetPosition;

    public void setCrystalEffect()
    {
        m_targetPosition = IngameUIManager.Instance.crystalObjectTransform.position;

        // Stopping earlier coroutines keeps a reused effect from running two flights at once.
        StopAllCoroutines();
        StartCoroutine("flyUpdate");
    }

    IEnumerator flyUpdate()
    {
        while (true)
        {
            Vector2 pos = cachedTransform.position;
            // Each frame closes about 5×deltaTime of the remaining gap, so the effect slows as it
            // nears the target. The 0.03 threshold lets it finish instead of only approaching.
            pos = Vector2.Lerp(pos, m_targetPosition, Time.deltaTime * 5);
            cachedTransform.position = pos;
            if (Vector2.Distance(pos,m_targetPosition) <= 0.03f)
            {
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCrystal);
                GameManager.crystal++;
                IngameUIManager.Instance.SetCrystal(GameManager.crystal);
                ObjectPool.Recycle(name, cachedGameObject);
                break;
            }
            yield return null;
        }
    }

}
