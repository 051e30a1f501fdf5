using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the main camera. Each frame it turns the mouse or touch into a world point, finds the
/// collider under it and sends its enabled touch handlers hover, press, drag and click. A click
/// comes only when the touch is released over the object it pressed.
/// </summary>
public class UI2DTouchSensor : MonoBehaviour
{
	/// <summary>
	/// The touch point in world space while touching, so coins and crystals can compare it with
	/// their positions; far away otherwise, so nothing is picked up.
	/// </summary>
	public Vector2 touchScreenPosition = new Vector2(9999, 9999);

	private GameObject m_pressed;
	private GameObject m_hover;
	private Vector3 m_lastWorldPos;

	void Update()
	{
		bool isDown = Input.GetMouseButtonDown(0);
		bool isTouching = isDown || Input.GetMouseButton(0);
		Vector2 screenPos = Input.mousePosition;
		bool isUp = Input.GetMouseButtonUp(0);
		Vector3 worldPos = camera.ScreenToWorldPoint(Input.mousePosition);
		GameObject target = null;
		if (isTouching || isUp)
		{
			RaycastHit2D hit = Physics2D.Raycast(worldPos, Vector2.zero);
			target = hit ? hit.collider.gameObject : null;
		}

		// Hover follows the finger only while it touches.
		GameObject hover = isTouching ? target : null;
		if (hover != m_hover)
		{
			if (m_hover != null)
			{
				foreach (UITouchEventHandler handler in Handlers(m_hover))
					handler.OnHover(false);
			}
			if (hover != null)
			{
				foreach (UITouchEventHandler handler in Handlers(hover))
					handler.OnHover(true);
			}
			m_hover = hover;
		}

		if (isDown)
		{
			m_pressed = target;
			m_lastWorldPos = worldPos;
			if (m_pressed != null)
			{
				foreach (UITouchEventHandler handler in Handlers(m_pressed))
					handler.OnPress(true, screenPos);
			}
		}
		else if (isTouching && m_pressed != null && worldPos != m_lastWorldPos)
		{
			// The drag delta is in world units.
			foreach (UITouchEventHandler handler in Handlers(m_pressed))
				handler.OnDrag(worldPos - m_lastWorldPos, screenPos);
			m_lastWorldPos = worldPos;
		}

		if (isUp && m_pressed != null)
		{
			foreach (UITouchEventHandler handler in Handlers(m_pressed))
				handler.OnPress(false, screenPos);
			if (target == m_pressed)
			{
				foreach (UITouchEventHandler handler in Handlers(m_pressed))
					handler.OnClick();
			}
			m_pressed = null;
		}

		touchScreenPosition = isTouching ? (Vector2)worldPos : new Vector2(9999, 9999);
	}

	/// <summary>
	/// A disabled handler gets no events, so a button can switch itself off against a second press.
	/// </summary>
	private List<UITouchEventHandler> Handlers(GameObject go)
	{
		List<UITouchEventHandler> handlers = new List<UITouchEventHandler>();
		foreach (UITouchEventHandler handler in go.GetComponents<UITouchEventHandler>())
		{
			if (handler.enabled)
				handlers.Add(handler);
		}
		return handlers;
	}
}
