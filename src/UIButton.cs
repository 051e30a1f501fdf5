/*
 * Base touch button that the other buttons here extend. It tracks hover and press state, forwards
 * press and drag events to an optional dragReceiver, and on click sends a named message to
 * eventReceiver. OnDrag raises a drag flag and release clears it, so OnClick sends nothing when
 * the touch moved.
 */
using UnityEngine;

public class UIButton : UITouchEventHandler
{
	public GameObject eventReceiver;
	public string eventMethodName;
	
	public GameObject dragReceiver;
	private Transform m_cachedTransform;
	private bool m_isActHover = false;
	
	private bool m_isActPress = false;
	
	/// <summary>
	/// Scale restored on click; captured in Start, or in refresh if it is still zero.
	/// </summary>
	private Vector3 m_initScale;
	private bool m_isHover;
	
	private bool m_isPress;
	
	private bool m_isDrag = false;
	
	public bool SendDrag = true;
	
	public bool isUseHoverAction = true;
	
	public bool SendPress = false;
	
	public GameObject targetCamera;
	
	public int touchId = -1;

	void Start()
	{
		m_cachedTransform = transform;
		m_initScale = m_cachedTransform.localScale;
	}
	
	public void SetInitScale(Vector3 scale)
	{
		m_initScale = scale;
	}
	
	public override void OnHover (bool hover)
	{
		m_isHover = hover;
		
		refresh();
	}
	
	public override void OnPress (bool press, Vector2 startPos)
	{		
		m_isPress = press;
		
		refresh();
		
		if(SendDrag)
		{
			// Release clears the drag flag so the next touch starts without it.
			if(!press)
			{
				m_isDrag = false;
			}
			
			if(dragReceiver)
			{
				dragReceiver.SendMessage("OnPress", press, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		if(SendPress)
		{
			if(!press)
			{
				m_isDrag = false;
			}
			
			if(dragReceiver)
			{
				dragReceiver.SendMessage("OnPress", press, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public override void OnDrag (Vector3 delta, Vector2 current)
	{
		base.OnDrag (delta, current);
		if(SendDrag)
		{
			if(dragReceiver != null)
			{
				dragReceiver.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			}
			
			// If gesture is big enough, stop sending messages
			if(delta.magnitude > 24.0f * 0.001f || Input.touchCount > 1)
			{
				// The threshold is 24 * 0.001 = 0.024 units of delta, and a second finger also
				// counts, so a two-finger touch never clicks.
				m_isDrag = true;
			}
		}
	}
	
	public override void OnClick ()
	{
		// A click is dropped when no method name or receiver is set, or when the touch moved past
		// the drag threshold.
		if(!string.IsNullOrEmpty(eventMethodName) && !m_isDrag && eventReceiver != null)
		{
			transform.localScale = m_initScale;
			eventReceiver.SendMessage(eventMethodName, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void refresh()
	{
		// Returns early when neither press nor hover changed since the last call.
		if (m_isActPress == m_isPress && m_isActHover == m_isHover) {
			return ;
		}

		m_isActPress = m_isPress;
		m_isActHover = m_isHover;

		if (m_cachedTransform == null) {
			m_cachedTransform = transform;
		}

		if(m_initScale == Vector3.zero)
		{
			m_initScale = transform.localScale;
		}
		
		// On press, any animation currently playing on this transform is stopped.
		if(m_isActPress)
		{
			
			if(m_cachedTransform.animation != null && m_cachedTransform.animation.isPlaying) 
			{
				m_cachedTransform.animation.Stop();
			}
		}
	}

}
