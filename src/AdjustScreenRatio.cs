/*
 * At start, shrinks this object to 0.85 scale in x and y when screen width divided by height is
 * below 0.51.
 */
using UnityEngine;

public class AdjustScreenRatio : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float ratio = (float)Screen.width / (float)Screen.height;
		if(ratio < 0.51f)
		{
			float fScale = 0.85f;
			
			transform.localScale = new Vector3(fScale,fScale,1.0f);
		}
	}
}
