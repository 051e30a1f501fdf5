/*
 * A pooled background tile that is active only while in use, switches itself off once it sits more
 * than 5 units above the camera, and takes its sprite from ThemeManager according to the stage.
 */
using UnityEngine;

public class BackgroundObject : ObjectBase {

	private CameraManager m_cameraManager;

	void Awake()
	{
		m_cameraManager = CameraManager.Instance;

		SetState (ObjectState.Inactive);
	}

	void Update()
	{
		if(currentState == ObjectState.Active)
		{
			_UpdateInactive();
		}
	}

	void _UpdateInactive()
	{
		if(currentState == ObjectState.Inactive)
		{
			return;
		}

		// A tile deactivated here becomes free again for BackBlockManager.GetBackBlock to reuse.
		if(m_cameraManager.cachedTransform.localPosition.y + 5 < cachedTransform.localPosition.y)
		{
			SetState(ObjectState.Inactive);
		}
	}

	public override void SetState (ObjectState state)
	{
		base.SetState (state);
		cachedGameObject.SetActive(state == ObjectState.Active);
	}

	public void SetPosition(Vector3 pos)
	{
		cachedTransform.localPosition = pos;
	}

	public void SetBackground(int stage)
	{
		// stage counts from 1, so stage 1 uses element 0.
		cachedSpriteRenderer.sprite = ThemeManager.Instance.BackBlock[stage - 1];
	}

	public void SetGround(int stage)
	{
		cachedSpriteRenderer.sprite = ThemeManager.Instance.GroundBlock[stage - 1];
	}

	public void SetLeftSide(int stage)
	{
		cachedSpriteRenderer.sprite = ThemeManager.Instance.SideBlock[stage - 1];
	}

	public void SetRightSide(int stage)
	{
		// Right-side sprites come from the second half of SideBlock. For example, with 20 entries,
		// stage 1 gives 20/2 - 1 + 1 = 10.
		int spriteIndex = Mathf.Max(0, (ThemeManager.Instance.SideBlock.Length / 2) - 1 + stage);
		cachedSpriteRenderer.sprite = ThemeManager.Instance.SideBlock[spriteIndex];
	}
}
