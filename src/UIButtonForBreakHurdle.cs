/*
 * Lets the player break a hurdle block by tapping it. If pet Id 1 is close enough, it also breaks
 * the block by firing an arrow. Both paths end in BreakHurdle, which lowers the block's remaining
 * hit count and plays a touch sound. At zero it plays a destroy sound and calls HurdleBreak.
 */
using UnityEngine;

public class UIButtonForBreakHurdle : UIButton
{
	public BlockObject cachedBlockObject;
	/// <summary>
	/// Seconds since the pet last fired; starting at 10 lets the first shot go at once.
	/// </summary>
	float m_deltaPetSkillTime = 10f;

	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);

		if (press) {
			BreakHurdle();
		}
	}

	void Update(){
		if (cachedBlockObject.currentType == BlockManager.BlockType.Hurdle && CharacterManager.Instance.pet != null && CharacterManager.Instance.pet.Id == 1) {
			float fireArrowMaxDistance = 3.5f;
			float distance = Vector2.Distance(transform.position, CharacterManager.Instance.pet.transform.position);
			// Fires at most once per second, only within 3.5 units of the pet and only when the
			// pet reports ready; BreakHurdle is passed as the arrow's callback.
			if(m_deltaPetSkillTime >= 1f && distance <= fireArrowMaxDistance && CharacterManager.Instance.pet.IsFireReady()){
				m_deltaPetSkillTime = 0f;
				CharacterManager.Instance.pet.PlaySkillAnim(0.5f);
				CharacterManager.Instance.pet.FireArrow(transform.position, BreakHurdle);
			}else if(m_deltaPetSkillTime < 1f){
				m_deltaPetSkillTime += Time.deltaTime;
			}
		}
	}

	public void BreakHurdle(){
		// Does nothing while paused, while the tutorial locks hurdles, or while a death tip is
		// open.
		if (!GameManager.Instance.isPaused&&!Tutorial.Instance.isHurdleLock && !IngameUIManager.Instance.isDeathTip) {
			cachedBlockObject.hurdle.cachedAnimation.Play ("BreakHurdle");
			cachedBlockObject.breakHurdleCount--;
			// Weak hurdles use the monster sounds and others use the web sounds; a DeadHurdle
			// plays no sound, but its count still drops.
			if (GetComponent<BlockObject>().currentHurdleType == BlockManager.HurdleType.Weak) {
				if (GetComponent<BlockObject>().currentType != BlockManager.BlockType.DeadHurdle) {
					AudioManager.Instance.PlaySFX (AudioManager.SFXType.TouchMonster, true);
				}
			} else {
				if (GetComponent<BlockObject>().currentType != BlockManager.BlockType.DeadHurdle) {
					AudioManager.Instance.PlaySFX (AudioManager.SFXType.TouchWeb, true);
				}
			}
			// Example: a count of 3 takes three breaks; the third brings it to 0 and triggers
			// HurdleBreak.
			if (cachedBlockObject.breakHurdleCount <= 0) {
				if (GetComponent<BlockObject>().currentHurdleType == BlockManager.HurdleType.Weak) {
					if (GetComponent<BlockObject>().currentType != BlockManager.BlockType.DeadHurdle) {
						AudioManager.Instance.PlaySFX (AudioManager.SFXType.DestroyMonster, true);
					}
				} else {
					if (GetComponent<BlockObject>().currentType != BlockManager.BlockType.DeadHurdle) {
						AudioManager.Instance.PlaySFX (AudioManager.SFXType.DestroyWeb, true);
					}
				}
				cachedBlockObject.HurdleBreak ();
			}
		}
	}
}
