/*
 * Runs one pooled particle effect. Play restarts the particles from the beginning and marks the
 * effect Active. After delayTime seconds it returns to Inactive, which lets EffectManager pick it
 * again.
 */
using UnityEngine;
using System.Collections;

public class EffectObject : ObjectBase
{
    public ParticleSystem cachedParticleSystem;
    public float delayTime = 1;

    void Awake()
    {
        cachedParticleSystem = particleSystem;
    }

    public void Play()
    {
        cachedParticleSystem.Stop();
        cachedParticleSystem.Play();

        SetState(ObjectState.Active);
        // The coroutine is started by name with delayTime as its argument; the string must match
        // the method name delay.
        StartCoroutine("delay", delayTime);
    }

    IEnumerator delay(float delayTime )
    {
        yield return new WaitForSeconds(delayTime);
        SetState(ObjectState.Inactive);
    }
}
