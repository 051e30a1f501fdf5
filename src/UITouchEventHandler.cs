using UnityEngine;

/// <summary>
/// Base of every touch handler. UI2DTouchSensor calls these on the object under the touch; they do
/// nothing until overridden.
/// </summary>
public class UITouchEventHandler : MonoBehaviour
{
	public virtual void OnHover(bool hover)
	{
	}

	public virtual void OnPress(bool press, Vector2 startPos)
	{
	}

	public virtual void OnDrag(Vector3 delta, Vector2 current)
	{
	}

	public virtual void OnClick()
	{
	}
}
