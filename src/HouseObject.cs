/*
 * Shows a house's floors by toggling the children in floorObjects. SetFloor hides every floor,
 * then shows floors 1 through floor, or only the top one past stage 5. PlayBuildFloor reveals one
 * floor with a rise animation while the house shakes, and StopShake ends the shake after two
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HouseObject : ObjectBase {

    public int CurrentFloor = 0;
    public int MaxFloor = 0;
    public Transform[] floorObjects;

    public virtual void SetFloor(int floor)
    {
        Clear();
        CurrentFloor = floor;

        if (GameManager.stage > 5)
        {
            floorObjects[floor - 1].gameObject.SetActive(true);
        }
        else
        {
            // floor 3 activates indices 0, 1 and 2; floor 0 leaves every floor hidden.
            for (int i = 0; i < floor; i++)
            {
                floorObjects[i].gameObject.SetActive(true);
            }
        }
    }

    public virtual void PlayBuildFloor(int floor)
    {
        animation.Play("Shake");

        floorObjects[floor - 1].gameObject.SetActive(true);
        floorObjects[floor - 1].GetChild(0).animation.Stop();
        floorObjects[floor - 1].GetChild(0).animation.Play("Rise");

        StartCoroutine("StopShake");

        EffectManager.Instance.SetDust();
    }

    IEnumerator StopShake()
    {
        yield return new WaitForSeconds(2f);
        animation.Stop();
    }

    public void Clear()
    {
        for (int i = 0; i < floorObjects.Length; i++)
        {
            floorObjects[i].gameObject.SetActive(false);
        }
    }
}
