/*
 * Tracks which pets are owned and which one is equipped, shows only the equipped pet, drives the
 * pet buttons and sells pets for crystals. Pet indices are shared by pets, btnPet, hasPet and
 * petPrice, so PetType order must match those arrays. Each frame, while isMoveAround is set and a
 * pet is equipped outside Dig play, a timer triggers PlayMoveAround, which picks a random
 * direction and turns back at the edges.
 */
using UnityEngine;

public class PetManager : ObjectBase
{
	public UIButtonForPetPopup[] btnPet;
	
	public enum PetType
	{	
		PetBroom = 0,
		PetArrow = 1,
		PetWand = 2
	}
	
	private int moveCount = 0;
	
	public PetObject[] pets;
	private static PetManager m_instance = null;
	
	public bool isMoveAround = false;
	private float moveDeltaTime = 0f;
	/// <summary>
	/// Sized from the last PetType value, giving one slot per pet (3).
	/// </summary>
	public bool[] hasPet = new bool[(int)PetType.PetWand + 1];
	public float minX;
	public float maxX;
	public float minY;
	public float startMarginY;
	
	public float marginX;
	public float marginY;
	
	private int[] petPrice = new int[]{50, 100, 300};
	
	enum PetMoveState
	{
		PetMoveStateLeft,
		PetMoveStateRight,
		PetMoveStateIdle
	}
	private PetMoveState petMoveState = PetMoveState.PetMoveStateIdle;
	
	/// <summary>
	/// -1 means no pet is equipped; SetPet then hides all pets and clears CharacterManager's pet.
	/// </summary>
	public int idxCurrentPet = -1;
	
	public static PetManager Instance
	{
		get { return m_instance; }
	}

	void Awake()
	{
		m_instance = this;
	}
	
	void Update()
	{
		_UpdateMoveAround();
	}
	
	/// <summary>
	/// Clears ownership only; idxCurrentPet keeps its value.
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < hasPet.Length; ++i)
		{
			hasPet[i] = false;
		}
	}
	
	public void SetPet()
	{
		bool bExist = false;
		
		for(int i=0; i<pets.Length; i++)
		{
			//해당 펫만 출력
			if(i==idxCurrentPet)
			{
				bExist = true;
				
				pets[i].gameObject.SetActive(true);
				// Placed at the local origin; PlayMoveAround later lifts it to y 0.8.
				pets[i].transform.localPosition = Vector3.zero;
				pets[i].cachedSpriteAnimation.Play(PetAnimation.AnimationState.Move);
	
				CharacterManager.Instance.pet = pets[i];
			}
			else
			{
				pets[i].gameObject.SetActive(false);
			}	
		}
		
		//보유중인 펫이 없는 경우
		if(!bExist)
		{
			CharacterManager.Instance.pet = null;
		}
		
	}
	
	public void SetUIButton()
	{
		for(int i=0; i<btnPet.Length; i++)
		{
			//사용중인 펫
			if(idxCurrentPet==i)
			{
				btnPet[i].SetButtonType(UIButtonForPetPopup.ButtonTypePetDialog.Selected);			
			}
			else if(hasPet[i])//보유중이지만 사용중이 아닌 펫
			{
				btnPet[i].SetButtonType(UIButtonForPetPopup.ButtonTypePetDialog.Use);					
			}
			else//미보유
			{
				btnPet[i].SetButtonType(UIButtonForPetPopup.ButtonTypePetDialog.Purchase);	
				
				btnPet[i].SetPriceText(petPrice[i]);
			}
			
			btnPet[i].petType = (PetType)i;
		}
		
	}
	
	public void buyPet(PetType p)
	{
		// Requires enough crystals and no prior ownership; for example, 120 crystals buying
		// PetArrow leaves 20 and equips it at once. Neither SetPet nor SetUIButton is called here.
		if(GameManager.crystal >= petPrice[(int)p] && !hasPet[(int)p])
		{
			GameManager.crystal -= petPrice[(int)p];
			IngameUIManager.Instance.SetCrystal(GameManager.crystal);
			idxCurrentPet = (int)p;
			hasPet[idxCurrentPet] = true;
			AnalyzeManager.retention(AnalyzeManager.CategoryType.IAP, AnalyzeManager.ActionType.BuyPet);
			GameManager.Instance.SaveData();
		}
	}
	
	public void _UpdateMoveAround()
	{
		if(!isMoveAround || idxCurrentPet < 0)
			return;
		
		if(GameManager.Instance.currentPlayType == GameManager.PlayType.Dig)
			return;
	
		// The timer keeps growing while idle up to 1 s, or while below a threshold drawn from
		// Util.RandFloat(0.25f,1f) each frame, so after a move the next decision comes sooner than
		// after an idle pause.
		if((petMoveState==PetMoveState.PetMoveStateIdle && moveDeltaTime <= 1f) || moveDeltaTime < Util.RandFloat(0.25f,1f))
		{
			moveDeltaTime += Time.deltaTime;
		}
		else
		{			
			PlayMoveAround();
			moveDeltaTime = 0f;
		}	
	}

	public void PlayMoveAround()
	{
		if(idxCurrentPet < 0)
			return;
		
		// A pet below y 0.8 is reset to (0, 0.8, 0), which also recentres x.
		if(pets[idxCurrentPet].transform.localPosition.y < 0.8f)
			pets[idxCurrentPet].transform.localPosition = new Vector3(0, 0.8f, 0);
		
		// Rolls of 0 or 1 pick left, 2 or 3 pick right, anything higher picks idle.
		int percent = Util.Rand(0,10);
		if(percent <= 1){
			petMoveState = PetMoveState.PetMoveStateLeft;
		}else if(percent <= 3){
			petMoveState = PetMoveState.PetMoveStateRight;
		}else{
			petMoveState = PetMoveState.PetMoveStateIdle;
		}
		
		// Edge checks override the roll so the pet turns back from either side.
		if(pets[idxCurrentPet].IsMostLeft())
		{
			petMoveState = PetMoveState.PetMoveStateRight;
		}else if(pets[idxCurrentPet].IsMostRight()){
			petMoveState = PetMoveState.PetMoveStateLeft;
		}
		
		switch(petMoveState)
		{
		case PetMoveState.PetMoveStateLeft:					
			pets[idxCurrentPet].MoveLeft(idxCurrentPet);
			break;
		case PetMoveState.PetMoveStateRight:					
			pets[idxCurrentPet].MoveRight(idxCurrentPet);
			break;
		case PetMoveState.PetMoveStateIdle:					
			pets[idxCurrentPet].Pause(idxCurrentPet);
			break;
		default:					
			pets[idxCurrentPet].Pause(idxCurrentPet);
			break;
		}
	}
}
