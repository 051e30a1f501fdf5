/*
 * Puts the damage text back at its parent's origin and hides it, ready for the next use.
 */
using UnityEngine;

public class DamageTextHide : MonoBehaviour
{
	public GameObject cachedGameObject;

	void Awake()
	{
		cachedGameObject = gameObject;
	}

	public void HideText()
	{
		cachedGameObject.transform.localPosition = Vector3.zero;
		cachedGameObject.SetActive(false);
	}
}
