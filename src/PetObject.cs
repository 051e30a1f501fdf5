/*
 * Moves a pet sprite back and forth inside a fixed local x range and fires the pet-specific
 * skills. MoveLeft or MoveRight records the start position, picks a random travel amount and flips
 * the image to face that way. After that, _UpdateMoveAround advances the slide every frame until
 * the amount is reached or a bound is crossed. In the Dig play type, movement is replaced by a
 * timer that switches a skill animation back to Move. Pet 1 fires three SkillArrow objects, and
 * pet 2 recolours the first five blocks.
 */
using UnityEngine;
using System.Collections;

public class PetObject : ObjectBase
{
	public int Id = 100;
	public ObjectBase petImage;
	public PetAnimation cachedSpriteAnimation;
	public SkillArrow[] arrow;
	public GameManager m_GameManager;
	private float m_deltaTimeForSkillAnim;
	private float m_durationForSkillAnim;
	private float leftDeltaTime = 0.0f;
	private float rightDeltaTime = 0.0f;
	private bool isMoveLeft = false;
	private bool isMoveRight = false;
	/// <summary>
	/// Random travel amounts in the range 0.35 to 1.0. Each is also the local x distance covered,
	/// and it takes twice as many seconds because the timers grow at half speed.
	/// </summary>
	private float rndLeftMoveTime = 0.0f;
	private float rndRightMoveTime = 0.0f;
	/// <summary>
	/// Local x bounds used by _UpdateMoveAround and by IsMostLeft/IsMostRight.
	/// </summary>
	private float mostLeftX = 0.43f;
	private float mostRightX = 1.8f;

	public Vector3 petPos;

	private void Awake()
	{
		cachedSpriteAnimation = GetComponent<PetAnimation>();
	}

	// Update is called once per frame
	private void Update()
	{
		if (GameManager.Instance.currentPlayType != GameManager.PlayType.Dig)
		{
			_UpdateMoveAround();
		}
		else
		{
			// Clearing the slide timers here means a move that was under way when Dig began
			// restarts its count if it resumes.
			leftDeltaTime = 0.0f;
			rightDeltaTime = 0.0f;

			// Returns to Move once the counter reaches the duration that PlaySkillAnim stored. If
			// the state is already Move, the counter keeps growing until the next PlaySkillAnim
			// resets it.
			if (m_deltaTimeForSkillAnim >= m_durationForSkillAnim && cachedSpriteAnimation.currentAnimState != PetAnimation.AnimationState.Move)
			{
				m_deltaTimeForSkillAnim = 0.0f;
				cachedSpriteAnimation.Play(PetAnimation.AnimationState.Move);
			}
			else
				m_deltaTimeForSkillAnim += Time.deltaTime;
		}
	}

	public void MoveLeft(int petId)
	{
		if (petId == Id)
		{
			// A left move cannot start while a right move is running. Pause clears both flags.
			if (!isMoveRight)
			{
				// Position is set each frame as petPos plus an offset, not by adding steps, so
				// this start point must be captured first.
				petPos = transform.localPosition;
				rndLeftMoveTime = Util.RandFloat(0.35f, 1.0f);
				leftDeltaTime = 0.0f;
				// A negative x scale mirrors the image so the pet faces left.
				petImage.cachedTransform.localScale = new Vector3(-1,1,1);
				isMoveLeft = true;
			}
		}
	}

	public void MoveRight(int petId)
	{
		if (petId == Id)
		{
			if (!isMoveLeft)
			{
				petPos = transform.localPosition;
				rndRightMoveTime = Util.RandFloat(0.35f, 1.0f);
				rightDeltaTime = 0.0f;
				petImage.cachedTransform.localScale = new Vector3(1,1,1);
				isMoveRight = true;
			}
		}
	}

	public void Pause(int petId)
	{
		if (petId == Id)
		{
			isMoveLeft = false;
			isMoveRight = false;
		}
	}

	public void _UpdateMoveAround()
	{
		if (!PetManager.Instance.isMoveAround)
		{
			return;
		}

		if (isMoveLeft)
		{
			if (leftDeltaTime >= rndLeftMoveTime)
			{
				isMoveLeft = false;
				petImage.cachedTransform.eulerAngles = new Vector3(0,0,0);
			}
			else
			{
				// With rndLeftMoveTime 0.6, the offset reaches 0.6 units after about 1.2 seconds.
				leftDeltaTime += Time.deltaTime * 0.5f;
				cachedTransform.localPosition = petPos + Vector3.left * leftDeltaTime;
			}

			// The position is not clamped, so the pet may end slightly past mostLeftX. The scale
			// is reset so the pet faces back toward the range.
			if (transform.localPosition.x < mostLeftX)
			{
				isMoveLeft = false;
				petImage.cachedTransform.eulerAngles = new Vector3(0,0,0);
				petImage.cachedTransform.localScale = new Vector3(1,1,1);
			}
		}
		else if (isMoveRight)
		{
			if (rightDeltaTime >= rndRightMoveTime)
			{
				isMoveRight = false;
				petImage.cachedTransform.eulerAngles = new Vector3(0,0,0);
			}
			else
			{
				rightDeltaTime += Time.deltaTime * 0.5f;
				cachedTransform.localPosition = petPos + Vector3.right * rightDeltaTime;
			}

			if (transform.localPosition.x > mostRightX)
			{
				isMoveRight = false;
				petImage.cachedTransform.eulerAngles = new Vector3(0,0,0);
				petImage.cachedTransform.localScale = new Vector3(-1,1,1);
			}
		}
	}

	/// <summary>
	/// Uses an inclusive compare, while the per-frame stop check uses a strict one.
	/// </summary>
	public bool IsMostRight()
	{
		if (transform.localPosition.x >= mostRightX)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool IsMostLeft()
	{
		if (transform.localPosition.x <= mostLeftX)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Calls made while Skill is already playing are ignored and do not extend the duration.
	/// </summary>
	public void PlaySkillAnim(float dur = 2.2f)
	{
		if (cachedSpriteAnimation.currentAnimState != PetAnimation.AnimationState.Skill)
		{
			m_durationForSkillAnim = dur;
			m_deltaTimeForSkillAnim = 0.0f;
			cachedSpriteAnimation.Play(PetAnimation.AnimationState.Skill);
		}
	}
	
	/// <summary>
	/// Requires at least three entries in arrow.
	/// </summary>
	public bool IsFireReady()
	{
		return arrow[0].IsReady() && arrow[1].IsReady() && arrow[2].IsReady();
	}
	
	public void FireArrow(Vector3 targetPos, System.Action arrowHit)
	{
		if (PetManager.Instance.idxCurrentPet == 1)
		{
			if (Id == 1)
				StartCoroutine(FireEachArrow(targetPos, arrowHit));
		}
	}
	
	/// <summary>
	/// Arrow 0 must be ready or nothing fires. Arrows 1 and 2 follow 0.2 seconds apart and are each
	/// skipped if busy. arrowHit may therefore run up to three times.
	/// </summary>
	public IEnumerator FireEachArrow(Vector3 pos, System.Action arrowHit)
	{
		if (arrow[0].IsReady())
		{
			arrow[0].StartArrow(pos, arrowHit);
			yield return new WaitForSeconds(0.2f);
			if (arrow[1].IsReady())
			{
				arrow[1].StartArrow(pos, arrowHit);
			}
			yield return new WaitForSeconds(0.2f);
			if (arrow[2].IsReady())
			{
				arrow[2].StartArrow(pos, arrowHit);
			}
		}
	}

	public void FireFeverBlocks()
	{
		if(PetManager.Instance.idxCurrentPet == 2)
		{
			if (Id == 2)
			{
				PlaySkillAnim(0.3f);

				// Every recoloured block keeps the level of the first block and takes the type
				// currentOrder[0]. The loop needs at least five blocks in currentBlockList.
				int firstBlockLevel = BlockManager.Instance.currentBlockList[0].level;
				for (int i=0; i<5 ; i++)
				{
					Vector3 blockLocalPos = BlockManager.Instance.currentBlockList[i].cachedTransform.localPosition;
					if (!GameManager.Instance.isLowEndDevice)
					{
						// Low-end devices skip the effect; ResourcesManager does not create the
						// "fx_change_block" pool for them.
						ObjectPool.Spawn("fx_change_block", BlockManager.Instance.currentBlockList[i].cachedTransform.position, null);
					}

					BlockManager.BlockType blockType = (BlockManager.BlockType)CharacterManager.Instance.currentOrder[0];

					BlockManager.Instance.currentBlockList[i].SetBlock(blockLocalPos, blockType, firstBlockLevel);
				}
			}
		}
	}
}
