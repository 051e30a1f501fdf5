/*
 * Keeps a singleton pool of CrystalObject instances. Fifty are created at start and parked far off
 * screen at 9999; the pool grows by one whenever every instance is busy. SetCrystal activates
 * crystals at a given local position, and Clear deactivates all active ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalManager : ObjectBase
{
	private static CrystalManager m_instance;
	public static CrystalManager Instance { get { return m_instance; } }

	public GameObject crystalGameObject;
	public List<CrystalObject> crystalObjects = new List<CrystalObject>();

	void Awake()
	{
		// Instance stays null until this Awake runs.
		m_instance = this;

		for (int i = 1; i <= 50; ++i)
		{
			GameObject obj = Instantiate(crystalGameObject, new Vector3(9999, 9999, 9999), Quaternion.identity) as GameObject;
			obj.name = "Crystal" + i;
			obj.transform.parent = cachedTransform;
			// CrystalObject.Awake puts each instance into Inactive, so GetCrystal's scan can hand
			// it out.
			crystalObjects.Add(obj.GetComponent<CrystalObject>());
		}
	}

	public void SetCrystal(int count, Vector3 pos)
	{
		for (int i = 0; i < count; i++)
		{
			CrystalObject crystal = GetCrystal();

			// Activation picks the crystal's random offset and restarts its arc; the position of
			// the whole object is set afterward.
			crystal.SetState(ObjectState.Active);
			crystal.cachedTransform.localPosition = pos;
		}
	}

	/// <summary>
	/// Returns the first Inactive crystal in list order. When none is free, a new one named "new
	/// Crystal" is added, so callers always get a crystal.
	/// </summary>
	public CrystalObject GetCrystal()
	{
		CrystalObject crystal = null;
		for (int i = 0; i < crystalObjects.Count; i++)
		{
			if (crystalObjects[i].currentState == ObjectState.Inactive)
			{
				crystal = crystalObjects[i];
				break;
			}
		}
		if (crystal == null)
		{
			GameObject obj = Instantiate(crystalGameObject, new Vector3(9999, 9999, 9999), Quaternion.identity) as GameObject;
			obj.name = "new Crystal";
			obj.transform.parent = cachedTransform;
			CrystalObject newCrystal = obj.GetComponent<CrystalObject>();
			crystalObjects.Add(newCrystal);
			crystal = newCrystal;
		}

		return crystal;
	}

	public void Clear()
	{
		for (int i = 0; i < crystalObjects.Count; i++)
		{
			if (crystalObjects[i].currentState == ObjectState.Active)
				crystalObjects[i].SetState(ObjectState.Inactive);
		}
	}
}
