/*
 * Returns this effect to the object pool after duration seconds of unpaused time, and restarts the
 * timer each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class AutoRecycleEffect : MonoBehaviour {

	public float duration = 0;
	public System.Action recycleEvent;

	void OnEnable()
	{
		StopCoroutine("recycleUpdate");
		StartCoroutine ("recycleUpdate");
	}

	IEnumerator recycleUpdate()
	{
		float timer = 0;
		while(true)
		{
			// Time that passes while GameManager is paused does not count toward duration.
			if(!GameManager.Instance.isPaused)
			{
				timer += Time.deltaTime;
				if(timer >= duration)
				{
					// The callback runs before the object goes back to the pool, where it is filed
					// under its GameObject name.
					if(recycleEvent != null)
					{
						recycleEvent();
					}
					ObjectPool.Recycle(name,this.gameObject);
					break;
				}
			}
			yield return null;
		} 
	}
}
