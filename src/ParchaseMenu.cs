/*
 * Defines Gold, Crystal and Double purchase kinds plus an inspector-assigned goldObject.
 */
using UnityEngine;

public class ParchaseMenu : MonoBehaviour {

	public enum ParchaseType
	{
		Gold, Crystal, Double
	}
	public GameObject goldObject;
	
	public void openParchase(ParchaseType type)
	{
			
	}
}
