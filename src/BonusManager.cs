/*
 * A singleton pool of BonusObject treasure boxes. Awake creates ten instances parked far away
 * under this object. SetBonus takes the first inactive one, growing the pool when none is free,
 * rolls its contents, activates it and starts its rise at the given position. Clear deactivates
 * every active box. BlockObject calls SetBonus when a reward roll succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusManager : ObjectBase
{
     private static BonusManager m_instance;
     public static BonusManager Instance                     { get { return m_instance; } }

     public GameObject bonusGameObject = null;
     public List<BonusObject> bonusObjects = new List<BonusObject>();

     private void Awake()
     {    
        m_instance = this;

        for (int i = 1; i <= 10; ++i)
        {
            // Parked at (9999, 9999, 9999) until SetBonus moves it.
            GameObject go = Instantiate(bonusGameObject, new Vector3(9999, 9999, 9999), Quaternion.identity) as GameObject;
            go.name = "Bonus" + i;
            go.transform.parent = cachedTransform;
            bonusObjects.Add(go.GetComponent<BonusObject>());
        }
     }

    public void SetBonus(Vector3 pos)
    {
        var bonus = GetBonusBox();

        if (bonus != null)
        {
            // Order matters: the contents are rolled first, then the box is activated, and Set
            // starts the spawn motion at the position.
            bonus.RandomSpawn();
            bonus.SetState(ObjectState.Active);
            bonus.Set(pos);
        }
    }

    public BonusObject GetBonusBox()
    {
        BonusObject bonus = null;

        for (int i = 0; i < bonusObjects.Count; ++i)
        {
            if (bonusObjects[i].currentState == ObjectState.Inactive)
            {
                bonus = bonusObjects[i];
                break;
            }
        }

        // When no inactive box exists, the pool grows by one; there is no upper limit.
        if (bonus == null)
        {
            GameObject go = Instantiate(bonusGameObject,  new Vector3(9999, 9999, 9999), Quaternion.identity) as GameObject;
            go.name = "new Bonus";
            go.transform.parent = cachedTransform;
            BonusObject coinBonus = go.GetComponent<BonusObject>();
            bonusObjects.Add(coinBonus);
            bonus = coinBonus;
        }

        return bonus;
    }

    public void Clear()
    {
        for (int i = 0; i < bonusObjects.Count; ++i)
        {
            if (bonusObjects[i].currentState == ObjectState.Active)
            {
                bonusObjects[i].SetState(ObjectState.Inactive);
            }
        }
    }
}
