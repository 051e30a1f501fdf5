/*
 * Pushes a static theme to every BackgroundSprites child and, unless the device is flagged
 * low-end, keeps spawning pooled clouds. Update compares CurrentTheme with the last theme applied,
 * so any code can change CurrentTheme and the children follow on the next frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainBackgroundManager : MonoBehaviour
{
	public static BackgroundSprites.Theme CurrentTheme;
	public BackgroundSprites[] backgroundChilds;
	/// <summary>
	/// Starts as null, so the first Update always applies the theme.
	/// </summary>
	BackgroundSprites.Theme? m_appliedTheme;

	void Awake()
	{
		backgroundChilds = transform.GetComponentsInChildren<BackgroundSprites>();
		CurrentTheme = BackgroundSprites.Theme.operaHouse;
		if(!GameManager.Instance.isLowEndDevice)
			StartCoroutine("cloudUpdate");

	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	IEnumerator cloudUpdate()
	{
		const int defaultCloudSpriteNo = 6;
		float spawnTimer = 0.0f;
		ObjectPool.Spawn("@MainCloud", new Vector2(Random.Range(3.5f, 6.5f), Random.Range(-0.5f, 3.72f)), transform).GetComponent<Cloud>().setCloud(defaultCloudSpriteNo);
		while (true)
		{
			// Random.Range with int arguments excludes the maximum, so each wait is 8 to 11 whole
			// seconds.
			spawnTimer = Random.Range(8, 12);
			yield return new WaitForSeconds(spawnTimer);
			ObjectPool.Spawn("@MainCloud", new Vector2(Random.Range(3.5f, 6.5f), Random.Range(-0.5f, 3.72f)), transform).GetComponent<Cloud>().setCloud(defaultCloudSpriteNo);
		}
	}

	void Update()
	{
		if (m_appliedTheme != CurrentTheme)
		{
			m_appliedTheme = CurrentTheme;
			for (int i = 0; i < backgroundChilds.Length; i++)
				backgroundChilds[i].theme = CurrentTheme;
		}
	}
}
