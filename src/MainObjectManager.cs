/*
 * Eases the sun, day and item objects toward heights chosen from GameManager's stage and floor.
 * Awake creates one ObjectMoveData helper per object, each on a new GameObject. setObjectsPosition
 * picks the targets and then restarts each helper's easing coroutine.
 */
using UnityEngine;
using System.Collections;

public class ObjectMoveData : MonoBehaviour
{
	public Transform targetTransform;
	public Vector2 startPosition;
	public Vector2 targetPosition;
	public float speed;

	public void startMove()
	{
		// Stopping first keeps two loops from driving the same target.
		StopAllCoroutines();
		StartCoroutine("moveObject");
	}

	IEnumerator moveObject()
	{
		while(true)
		{
			Vector2 currentPosition= targetTransform.position;
			// With deltaTime 0.016, t is 0.032, so about 3% of the remaining gap closes each frame
			// and the object slows as it nears the target.
			currentPosition = Vector2.Lerp(currentPosition, this.targetPosition, Time.deltaTime * 2F);
			// Assigning a Vector2 to position sets z to 0.
			targetTransform.position = currentPosition;
			yield return null;
		}
	}
}

public class MainObjectManager : Singleton<MainObjectManager>
{
	Animation m_sun;

	public Transform sunTransform;
	public Transform dayTransform;
	public Transform itemTransform;

	private ObjectMoveData m_sunMoveData;
	private ObjectMoveData m_dayMoveData;
	private ObjectMoveData m_itemMoveData;

	void Awake()
	{
		setMoveData();
		// Must run after setMoveData, because the sun animation is read from the first child of
		// the sun's target transform.
		m_sun = m_sunMoveData.targetTransform.GetChild(0).animation;
	}


	void setMoveData()
	{
		m_sunMoveData = new GameObject("SunData").AddComponent<ObjectMoveData>();
		m_dayMoveData = new GameObject("DayData").AddComponent<ObjectMoveData>();
		m_itemMoveData = new GameObject("ItemData").AddComponent<ObjectMoveData>();
		m_sunMoveData.startPosition = new Vector2(-5.0f, -3.0f);
		m_dayMoveData.startPosition = new Vector2(0.0f, 0.06f);
		m_itemMoveData.startPosition = new Vector2(0.0f, 0.274F);

		m_sunMoveData.targetTransform = sunTransform;
		m_dayMoveData.targetTransform = dayTransform;
		m_itemMoveData.targetTransform = itemTransform;
	}

	public void setObjectsPosition(bool isEnterStage = false)
	{
		if (isEnterStage)
		{
			// Stop rewinds the animation, so Play starts it again from the beginning.
			m_sun.Stop();
			m_sun.Play();
		}

		int stage = GameManager.stage;
		int floor = GameManager.currentFloor;
		// Stage 7 ignores floor, while stages 5, 6 and above 7 fall through to the floor tests;
		// the stage 7 and floor 10 branches set only some targets, so the others keep their
		// previous values.
		if (stage < 5)
		{
			m_sunMoveData.targetPosition = new Vector2(0.0f, -0.22f);
			m_itemMoveData.targetPosition = new Vector2(0.0f, 0.29F); 
			if (floor != 5)
			{
				m_dayMoveData.targetPosition = new Vector2(0.0f, 0.1f);
			}
			else
			{
				m_dayMoveData.targetPosition = new Vector2(0.0f, 0.78f); 
			}
		}
		else if (stage == 7)
		{
			m_dayMoveData.targetPosition = new Vector2(0.0f,0.98F);
		}
		else if (floor == 10)
		{
			m_dayMoveData.targetPosition = new Vector2(0.0f,0.98F);
			m_sunMoveData.targetPosition = new Vector2(0.0f, 0.00F);
		}
		else if (floor >= 8)
		{
			m_sunMoveData.targetPosition = new Vector2(0.0f, 0.40F);
			m_itemMoveData.targetPosition = new Vector2(0.0f, 0.44F);
			m_dayMoveData.targetPosition = new Vector2(0.0f, 0.75F);
		}
		else
		{
			m_sunMoveData.targetPosition = new Vector2(0.0f, -0.06F);
			m_itemMoveData.targetPosition = new Vector2(0.0f, 0.31F);
			m_dayMoveData.targetPosition = new Vector2(0.0f, 0.10F);
		}

		m_sunMoveData.startMove();
		m_itemMoveData.startMove();
		m_dayMoveData.startMove();
	}
}
