/*
 * House whose floors replace one another instead of stacking, so only index floor - 1 is visible.
 * Its build waits 0.5 seconds, fades the new floor in, then fades the floor below out and hides
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HouseStructuredHouse : HouseObject
{
    public override void SetFloor(int floor)
    {
        CurrentFloor = floor;

        // Loops to MaxFloor rather than floorObjects.Length, so floorObjects needs at least
        // MaxFloor entries; floor 0 hides them all.
        for (int i = 0; i < MaxFloor; i++)
        {
            floorObjects[i].gameObject.SetActive(i == (floor-1));
        }
    }

    public override void PlayBuildFloor(int floor)
    {
        animation.Play("Shake");

        StartCoroutine("StopShake");
        StartCoroutine(_build(floor));
    }

    IEnumerator _build(int floor)
    {
        Transform nextFloor = floorObjects[floor - 1];
        SpriteRenderer nextFloorSprite = nextFloor.GetChild(0).GetComponent<SpriteRenderer>();
        ParticleSystem nextFloorEffect = nextFloor.GetChild(1).GetComponent<ParticleSystem>();
        ParticleSystem nextFloorEffect2 = nextFloor.GetChild(2).GetComponent<ParticleSystem>();

        Color c = new Color(1, 1, 1, 0);
        nextFloorSprite.color = c;

        nextFloor.gameObject.SetActive(true);
        nextFloorEffect.Play();
        nextFloorEffect2.Play();

        yield return new WaitForSeconds(0.5f);

        while (c.a < 1)
        {
            yield return null;
            // Alpha rises 2 per second, reaching 1 from 0 in about 0.5 seconds; the clamp after
            // the loop drops any overshoot.
            c.a += Time.deltaTime * 2;
            nextFloorSprite.color = c;
        }
        c.a = 1;
        nextFloorSprite.color = c;

        if (floor > 1)
        {
            SpriteRenderer currentFloorSprite = floorObjects[floor - 2].GetChild(0).GetComponent<SpriteRenderer>();
            c = new Color(1, 1, 1, 1);
            currentFloorSprite.color = c;
            while (c.a > 0)
            {
                yield return null;
                c.a -= Time.deltaTime * 2;
                currentFloorSprite.color = c;
            }
            floorObjects[floor - 2].gameObject.SetActive(false);
            // Full alpha is restored after hiding, so the floor is opaque when SetFloor shows it
            // again.
            c.a = 1;
            currentFloorSprite.color = c;
        }
    }
}
