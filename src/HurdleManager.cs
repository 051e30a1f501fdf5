/*
 * Pools hurdle objects. Awake creates 20 parked off-screen, GetHurdle returns the first inactive
 * one or grows the pool by one, and Clear switches every active hurdle to inactive. Callers must
 * activate a returned hurdle, or the next call returns the same one.
 */
using UnityEngine;
using System.Collections.Generic;

public class HurdleManager : ObjectBase 
{
	public enum HurdleType
	{
		Slow,
		Weak,
		Normal,
		Strong
	}
	
	private static HurdleManager m_instance;
	public static HurdleManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	public GameObject hurdleGameObject;

	public List<HurdleObject> hurdleObjects = new List<HurdleObject>();
	
	void Awake()
	{
		// Whichever instance wakes last is the one Instance returns.
		m_instance = this;
		for (int i = 1; i <= 20; i++)
		{
			GameObject newObject = Instantiate(hurdleGameObject, new Vector3(999,999,999), Quaternion.identity) as GameObject;
			newObject.name = "hurdle" + i;
			newObject.transform.parent = cachedTransform;
			hurdleObjects.Add(newObject.GetComponent<HurdleObject>());	
		}
	}

	public void Set(Vector3 pos)
	{
	}


	public HurdleObject GetHurdle()
	{
		HurdleObject pickItem = null;
        for (int i = 0; i < hurdleObjects.Count; i++)
        {
            if (hurdleObjects[i].currentState == ObjectState.Inactive)
			{
				pickItem = hurdleObjects[i];
                break;
            }
		}

		if (pickItem == null)
		{
			GameObject newObject = Instantiate(hurdleGameObject, new Vector3(999, 999, 999), Quaternion.identity) as GameObject;
			newObject.name = "new hurdle";
			newObject.transform.parent = cachedTransform;
			HurdleObject obj = newObject.GetComponent<HurdleObject>();
			hurdleObjects.Add(obj);	
			pickItem = obj;
		}		
		
		return pickItem;
	}

	public void Clear()
	{
		for (int i = 0; i < hurdleObjects.Count; i++)
		{
            if (hurdleObjects[i].currentState == ObjectState.Active)
			{
				hurdleObjects[i].SetState(ObjectState.Inactive);
			}
		}
	}
}
