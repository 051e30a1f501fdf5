/*
 * Picks a random background sprite for itself and for each direct child; for every index except 0,
 * it mirrors the second child horizontally and moves it to the right.
 */
using UnityEngine;

public class MainScreenBg : ObjectBase
{

	public Sprite[] bg;


	void Awake()
	{
		int randomNum = Util.Rand(0, 3);
		cachedSpriteRenderer.sprite = bg[randomNum];

		foreach (Transform item in transform)
		{
			item.GetComponent<SpriteRenderer>().sprite = bg[randomNum];
		}
		if (randomNum == 0)
		{
		}
		else if (randomNum == 1)
		{
			Transform child = transform.GetChild(1);
			child.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			child.localPosition = new Vector3(5.71593f, 0.00f, 0.0f);
		}
		else if (randomNum == 2)
		{
			Transform child = transform.GetChild(1);
			child.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			child.localPosition = new Vector3(5.71593f, 0.00f, 0.0f);
		}
		else if (randomNum == 3)
		{
			// Index 3 uses a slightly larger x offset than indices 1 and 2.
			Transform child = transform.GetChild(1);
			child.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			child.localPosition = new Vector3(5.757359f, 0.00f, 0.0f);
		}
	}
}
