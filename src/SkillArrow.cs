/*
 * Flies an arrow from the pet to a target over half a second. When time runs out it invokes the
 * hit callback and deactivates itself. An m_timeForArrow of 0 marks the arrow as ready.
 */
using UnityEngine;

public class SkillArrow : MonoBehaviour
{
	private Vector3 arrowInitPos;
	private Vector3 arrowTargetPos;
	
	private float m_deltaTimeForArrow;
	private float m_timeForArrow;
	
	private System.Action onArrowHit;
	
	public void StartArrow(Vector3 pos, System.Action arrowHit)
	{
		float lifeTime = 0.5f;
		
		m_timeForArrow = Time.time + lifeTime;
		m_deltaTimeForArrow = 0.0f;
		
		transform.position = arrowInitPos = CharacterManager.Instance.pet.transform.position;
		arrowTargetPos = pos;
		transform.gameObject.SetActive(true);
		
		onArrowHit = arrowHit;
	}
	
	public bool IsReady()
	{
		// m_timeForArrow is 0 only before the first shot or after Update finishes one.
		return m_timeForArrow == 0.0f;
	}
	
	private void Update()
	{
		if (m_timeForArrow - Time.time > 0.0f)
		{
			// Each frame moves by 2·(target−start)·deltaTime, so over 0.5 seconds the arrow covers
			// the full distance.
			transform.position += (arrowTargetPos - arrowInitPos) * Time.deltaTime * 2;
			Vector3 dir = (arrowTargetPos - arrowInitPos);
			float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
			m_deltaTimeForArrow += Time.deltaTime;
		}
		else
		{
			// Runs once per shot: the end time is still positive on the first expired frame and is
			// zeroed just after.
			if (m_timeForArrow > 0.0f && onArrowHit != null)
				onArrowHit();
			transform.gameObject.SetActive(false);
			m_timeForArrow = 0.0f;
			m_deltaTimeForArrow = 0.0f;
		}
	}
}
