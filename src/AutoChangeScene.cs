/*
 * Loads the scene at build index 0 as soon as this object wakes.
 */
using UnityEngine;

public class AutoChangeScene : MonoBehaviour {

	void Awake()
	{
		Application.LoadLevel (0);
	}
}
