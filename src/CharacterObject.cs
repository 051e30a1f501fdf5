/*
 * Drives one character: stamina drain and its bar, timed boosts and slow-downs of power and speed,
 * short random walks, and paired speech bubbles. Set snapshots info.power and info.speed as base
 * values and derives doubled fever values and halved slow values from them. FeverMode, Slow and
 * Reset then switch info between those snapshots. Update runs the slow timer every frame, but
 * walking and bubble timing run only outside the Dig play type. Speak fills this character's
 * bubble and calls Reply on a partner from CharacterManager, and the partner shows its answer
 * after a delay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One question and its answer, both used as keys for I18NTexts.Get: Speak shows the question and
/// the partner's Reply shows the answer.
/// </summary>
[System.Serializable]
public class SpeechText
{
	public int stageNum;
	public int scriptNum;
	public string question;
	public string answer;

	public SpeechText(int stageNum , int scriptNum , string question , string answer)
	{
		this.stageNum = stageNum;
		this.scriptNum = scriptNum;
		this.question = question;
		this.answer = answer;	
	}
}

public class CharacterObject : ObjectBase
{	
	public CharacterInfo info;
	public CharacterAnimation cachedSpriteAnimation;

	public UIStaminaBar staminaBar;
	public Transform staminaTotal;

	public ObjectBase feverFire;
	public int Id = 1;
	public ObjectBase characterImage;
	public SleepEffectObject sleepEffect;

	public GameObject speechBubble;
	public TextMesh speechText;
	public Transform bubbleArrow;
	public Transform bubbleTopLeft, bubbleTopCenter, bubbleTopRight;
	public Transform bubbleMiddleLeft, bubbleMiddleCenter, bubbleMiddleRight;
	public Transform bubbleBottomLeft , bubbleBottomCenter , bubbleBottomRight;

	/// <summary>
	/// Scales maximum stamina; SetHelmetEffect sets it to 1 or 1.3.
	/// </summary>
	public float helmetEffect = 1;
	public Tutorial m_Tutorial;
	public CharacterManager m_CharacterManager;
	public AudioManager m_AudioManager;
	public GameManager m_GameManager;

	public bool isFeverMode = false;
	/// <summary>
	/// True while FeverModeTime runs, so FeverMode restarts the timer instead of starting a second
	/// one.
	/// </summary>
	public bool feverCoroutinePlay = false;
	public bool isFever = true;

	#region fever variable
	/// <summary>
	/// These are written only by Set and are 0 until it runs, so FeverMode, Slow or Reset before
	/// Set would set power and speed to 0.
	/// </summary>
	float feverPower;
	float feverSpeed;
	float basePower;
	float baseSpeed;
	#endregion

	#region slow variable
	float slowStartTime = 0;
	bool isSlow = false;
	float slowPower;
	float slowSpeed;
	#endregion

	#region move variable
	/// <summary>
	/// Distance walked in the current step, in local units. It grows at half of real time and is
	/// compared with the random step length.
	/// </summary>
	float leftDeltaTime = 0;
	float rightDeltaTime = 0;
	bool isMoveLeft = false;
	bool isMoveRight = false;
	float rndLeftMoveTime = 0;
	float rndRightMoveTime = 0;
	#endregion
	/// <summary>
	/// Start point of the current step; the walked distance is added to it each frame.
	/// </summary>
	public Vector3 playerPos;

	bool isSpeaking = false;
	float speechDeltaTime = 0;

	string buildWhat;
	string currentMood;
	int currentStage;
	/// <summary>
	/// Only Reply writes these fields; Speak uses locals of the same names.
	/// </summary>
	float bubbleWidth;
	float leftPos;
	float rightPos;

	void Awake()
	{
		cachedSpriteAnimation = GetComponent<CharacterAnimation>();
	}

	void Update()
	{
		_UpdateSlow();
		// In Dig play the walk and speech timers are zeroed every frame, so a step or bubble in
		// progress restarts its count after Dig ends. The slow timer uses Time.time and keeps
		// running.
		if(GameManager.Instance.currentPlayType != GameManager.PlayType.Dig)
		{
			_UpdateMoveAround();
			_UpdateSpeech();		
		}
		else
		{
			leftDeltaTime = 0;
			rightDeltaTime = 0;
			speechDeltaTime = 0;
		}
	}

	/// <summary>
	/// Changes only the factor; currentStamina keeps its value until Reset refills it to stamina *
	/// helmetEffect.
	/// </summary>
	public void SetHelmetEffect()
	{
		if(GameManager.unlockedStages[0] == true)
			helmetEffect = 1.3f;
		else
			helmetEffect = 1;
	}

	/// <summary>
	/// Example: with stamina 10, helmetEffect 1.3 and a multiplier of 1, a call after Reset takes
	/// 13 to 12.8, and the bar shows 12.8 / 13, about 0.985.
	/// </summary>
	public bool DecreaseStamina()
	{
		bool isStaminaZero = false;

		info.currentStamina -= 0.2f * GameManager.magicNumberFromStage;			
		// Stamina is not clamped. Every call made at or below zero returns true and plays the
		// sound again.
		if (info.currentStamina <= 0f)
		{
			isStaminaZero = true;
			m_AudioManager.PlaySFX (AudioManager.SFXType.NotEnughEnergy, true);
		}		
				
		float staminaRatio = info.currentStamina / (info.stamina * helmetEffect);
		staminaBar.Set( staminaRatio );	

		return isStaminaZero;
	}

	/// <summary>
	/// Set reads info.power and info.speed as they are at that moment. A Reset during fever or slow
	/// therefore takes the changed values as the new base.
	/// </summary>
	public void Reset()
	{
		info.currentStamina = info.stamina * helmetEffect;
		staminaBar.Set( 1f );
		Set();

		info.power = basePower;
		info.speed = baseSpeed;
		leftDeltaTime = 0;
		rightDeltaTime = 0;
		isMoveLeft = false;
		isMoveRight = false;	
	}

	#region Fever
	/// <summary>
	/// isFeverMode is written first so that the scan below sees this character's new state.
	/// </summary>
	public void FeverMode(bool isOn)
	{
		isFeverMode = isOn;

		// When unlockedStages[3] is set, the fever button's hand animation plays at double speed
		// while any character is in fever mode.
		if (GameManager.unlockedStages[3])
		{
			bool feverModeCheck = false;
			for (int i = 0; i < CharacterManager.Instance.characters.Length; i++)
				if (CharacterManager.Instance.characters[i].isFeverMode == true)
				{
					feverModeCheck = true;
					break;
				}
			
			UIButtonForFeverMode.Instance.genieHand.animation["FeverClick"].speed = feverModeCheck ? 2f : 1f;
		}
		// The boost applies only in Dig play. Turning fever on in any other play type falls into
		// the else branch and restores the base values.
		if (isOn && m_GameManager.currentPlayType == GameManager.PlayType.Dig)
		{
			info.power = feverPower;
			info.speed = feverSpeed;

			// Stopping by name before starting again resets the fever timer, so repeated
			// activations extend fever instead of stacking timers.
			if (feverCoroutinePlay == true)
			{
				StopCoroutine("FeverModeTime");
				StartCoroutine("FeverModeTime");
			}
			else
				StartCoroutine("FeverModeTime");

			feverFire.cachedSpriteRenderer.enabled = true;
			feverFire.cachedAnimation.Play("FeverFire");
		}
		else
		{			
			// This uses the speed of character 0, read before this character's speed is restored.
			// Example: speed 20 gives 10, so the delay is 1 - 0.1 = 0.9.
			float addTimeForSpeed = m_CharacterManager.characters[0].info.speed / 2;
			m_CharacterManager.digDelayTime = 1f - (addTimeForSpeed * 0.01f);

			info.power = basePower;
			info.speed = baseSpeed;
			feverFire.cachedAnimation.Stop();
			feverFire.cachedSpriteRenderer.enabled = false;			
		}		
	}

	/// <summary>
	/// Waits 3 s, or 4.5 s when unlockedStages[7] is set, then ends fever. Until the tutorial's
	/// first fever is finished it starts itself again, so fever stays on and feverCoroutinePlay
	/// stays true.
	/// </summary>
	IEnumerator FeverModeTime()
	{
		feverCoroutinePlay = true;

		// stage 8 해금시
		if (GameManager.unlockedStages[7])
			yield return new WaitForSeconds(4.5f);
		else
			yield return new WaitForSeconds(3f);

		if (!m_Tutorial.isFirstFeverFinished)
			StartCoroutine("FeverModeTime");
		else
		{			
			feverCoroutinePlay = false;			
			FeverMode(false);
		}	
	}
	#endregion
	
	#region Slow
	/// <summary>
	/// A second call while slowed restarts the 5 s window, and it replaces fever values if fever is
	/// on.
	/// </summary>
	public void Slow()
	{
		isSlow = true;
		info.power = slowPower;
		info.speed = slowSpeed;
		slowStartTime = Time.time;
	}
	
	public void _UpdateSlow()
	{
		if (isSlow == false)
			return;
		
		// When the 5 s pass, the base values come back even if fever mode is still on.
		if (Time.time - slowStartTime > 5f)
		{
			isSlow = false;
			info.power = basePower;
			info.speed = baseSpeed;
		}
	}	
	#endregion


	/// <summary>
	/// Example: power 10 and speed 4 give fever 20 and 8, base 10 and 4, slow 5 and 2.
	/// </summary>
	public void Set()
	{
		feverPower = info.power * 2f;
		feverSpeed = info.speed * 2f;
		basePower = info.power;
		baseSpeed = info.speed;
		slowPower = info.power / 2f;
		slowSpeed = info.speed / 2f;
	}

	#region Play Move
	/// <summary>
	/// Ignored for another Id or while a right step runs. A new left call during a left step
	/// restarts it from the current position with a new length.
	/// </summary>
	public void MoveLeft(int charId)
	{
		if(charId == Id && !isMoveRight)
		{
			playerPos = transform.localPosition;
			// Step length in units. The distance grows by half of deltaTime, so a length of 1
			// takes 2 s and the longest, 2, takes 4 s.
			rndLeftMoveTime = Util.RandFloat(0.25f , 2);				
			leftDeltaTime = 0;
			// The negative x scale mirrors the sprite so that it faces left.
			characterImage.cachedTransform.localScale = new Vector3(-1 , 1 , 1);
			characterImage.cachedAnimation.Play("DigMove");
			isMoveLeft = true;		
		}
	}

	public void MoveRight(int charId)
	{
		if(charId == Id && !isMoveLeft)
		{
			playerPos = transform.localPosition;
			rndRightMoveTime = Util.RandFloat(0.25f , 2);				
			rightDeltaTime = 0;
			characterImage.cachedTransform.localScale = Vector3.one;
			characterImage.cachedAnimation.Play("DigMove");
			isMoveRight = true;
		}
	}	

	/// <summary>
	/// Does nothing unless CharacterManager.isMoveAround is true. A step ends at its random length
	/// or once local x passes -2.1 going left or 0 going right. The bound is checked after the
	/// move, so the position can stop slightly past it.
	/// </summary>
	public void _UpdateMoveAround()
	{
		if(!m_CharacterManager.isMoveAround)
			return;
			
		if(isMoveLeft)
		{						
			if(leftDeltaTime >= rndLeftMoveTime)
			{
				isMoveLeft = false;
				characterImage.cachedAnimation.Stop();			
				characterImage.cachedTransform.eulerAngles = Vector3.zero;
			}
			else
			{
				leftDeltaTime += Time.deltaTime * 0.5f;		
				cachedTransform.localPosition = playerPos + (Vector3.left * leftDeltaTime);
			}
			
			if(transform.localPosition.x < -2.1f)
			{
				isMoveLeft = false;
				characterImage.cachedAnimation.Stop();			
				characterImage.cachedTransform.eulerAngles = Vector3.zero;
			}	
		}

		if(isMoveRight)
		{
			if(rightDeltaTime >= rndRightMoveTime)
			{
				isMoveRight = false;
				characterImage.cachedAnimation.Stop();
				characterImage.cachedTransform.eulerAngles = Vector3.zero;			
			}
			else
			{
				rightDeltaTime += Time.deltaTime * 0.5f;		
				cachedTransform.localPosition = playerPos + (Vector3.right * rightDeltaTime);
			}

			if(transform.localPosition.x > 0f)
			{
				isMoveRight = false;
				characterImage.cachedAnimation.Stop();			
				characterImage.cachedTransform.eulerAngles = Vector3.zero;
			}					
		}	
	}
	#endregion

	#region Speech
	/// <summary>
	/// The whole call, including the partner's reply, is dropped while this character is already
	/// speaking.
	/// </summary>
	public void Speak(SpeechText speechData , int speakerIndex)
	{
		if(isSpeaking == false)
		{					
			speechText.text = I18NTexts.Get(speechData.question);
			// Width is the text length times a per-language factor, at least 15. Example: 20
			// English characters give 46, and 5 Korean characters give 15. For a Language value
			// outside 1 to 9 the width stays 0 and the font size is unchanged.
			float bubbleWidth = 0;
				switch(PlayerPrefs.GetInt("Language",1))
				{
				case 1: speechText.fontSize = 14; bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.6f); break;//ko_kr
				case 2: speechText.fontSize = 14; bubbleWidth = Mathf.Max(15 , speechText.text.Length * 2.3f); break;//en_us
				case 3: speechText.fontSize = 14; bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.55f); break;//pt_br
				case 4: speechText.fontSize = 14; bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.6f); break;//ja_jp
				case 5: speechText.fontSize = 14; bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.55f); break;//fr_fr
				case 6: speechText.fontSize = 14; bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.55f); break;//es_es
				case 7: speechText.fontSize = 14; bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.55f); break;//ru_ru
				case 8: speechText.fontSize = 14; bubbleWidth = Mathf.Max(15 , speechText.text.Length * 2.3f); break;//de
				case 9: speechText.fontSize = 14; bubbleWidth = Mathf.Max(15 , speechText.text.Length * 2.3f); break;//id
				}
			// The corner pieces sit at plus and minus 2.5% of the width; a width of 46 puts them
			// at plus and minus 1.15.
			float leftPos = -(0.025f * bubbleWidth);
			float rightPos = 0.025f * bubbleWidth;

			bubbleTopLeft.localPosition = new Vector3(leftPos , -0.141f , 0);
			bubbleTopCenter.localScale = new Vector3(bubbleWidth , 1 , 1);
			bubbleTopRight.localPosition = new Vector3(rightPos , -0.141f , 0);

			bubbleMiddleLeft.localPosition = new Vector3(leftPos , 0 , 0);
			bubbleMiddleCenter.localScale = new Vector3(bubbleWidth + 0.2f , 3.886312f , 1);
			bubbleMiddleRight.localPosition = new Vector3(rightPos , 0 , 0);

			bubbleBottomLeft.localPosition = new Vector3(leftPos , -0.1f , 0);
			bubbleBottomCenter.localScale = new Vector3(bubbleWidth , 1 , 1);
			bubbleBottomRight.localPosition = new Vector3(rightPos , -0.1f , 0);

			// The partner index wraps over three characters, so characters needs at least three
			// entries. For example, speakerIndex 2 gives 0.
			int partnerIndex = (speakerIndex+1) % 3;
			m_CharacterManager.characters[partnerIndex].Reply(speechData);

			speechBubble.SetActive(true);
			speechDeltaTime = 0;
			isSpeaking = true;
		}
	}

	/// <summary>
	/// Lays out the answer the same way as Speak, with its own factors and font sizes and a middle
	/// piece 0.3 wider. The bubble is shown by GiveReply, not here. Nothing happens if this
	/// character is already speaking.
	/// </summary>
	public void Reply(SpeechText speechData)
	{
		if(isSpeaking == false)
		{				
			speechText.text = I18NTexts.Get(speechData.answer);		
			
			switch(PlayerPrefs.GetInt("Language",1))
			{
			case 1: 
				speechText.fontSize = 14; 
				bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.6f); 
				break;//ko_kr
			case 2: 
				speechText.fontSize = 14; 
				bubbleWidth = Mathf.Max(15 , speechText.text.Length * 2.3f); 
				break;//en_us
			case 3: 
				speechText.fontSize = 13; 
				bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.55f); 
				break;//pt_br
			case 4: 
				speechText.fontSize = 13; 
				bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.6f); 
				break;//ja_jp
			case 5: 
				speechText.fontSize = 13; 
				bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.55f); 
				break;//fr_fr
			case 6: 
				speechText.fontSize = 13; 
				bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.55f); 
				break;//es_es
			case 7: 
				speechText.fontSize = 13; 
				bubbleWidth = Mathf.Max(15 , speechText.text.Length * 1.55f); 
				break;//ru_ru
			case 8: 
				speechText.fontSize = 14; 
				bubbleWidth = Mathf.Max(15 , speechText.text.Length * 2.6f); 
				break;//de
			case 9: 
				speechText.fontSize = 14; 
				bubbleWidth = Mathf.Max(15 , speechText.text.Length * 2.6f); 
				break;//id
			}
			leftPos = -(0.025f * bubbleWidth);
			rightPos = 0.025f * bubbleWidth;
			
			bubbleTopLeft.localPosition = new Vector3(leftPos , -0.141f , 0);
			bubbleTopCenter.localScale = new Vector3(bubbleWidth , 1 , 1);
			bubbleTopRight.localPosition = new Vector3(rightPos , -0.141f , 0);
			
			bubbleMiddleLeft.localPosition = new Vector3(leftPos , 0 , 0);
			bubbleMiddleCenter.localScale = new Vector3(bubbleWidth + 0.3f, 3.886312f , 1);
			bubbleMiddleRight.localPosition = new Vector3(rightPos , 0 , 0);
			
			bubbleBottomLeft.localPosition = new Vector3(leftPos , -0.1f , 0);
			bubbleBottomCenter.localScale = new Vector3(bubbleWidth , 1 , 1);
			bubbleBottomRight.localPosition = new Vector3(rightPos , -0.1f , 0);

			StartCoroutine ("GiveReply");
		}
	}

	/// <summary>
	/// After 1 s, shows the answer bubble 0.55 above its rest position. This happens only if
	/// walking is enabled and this character has not started speaking in the meantime; otherwise
	/// the prepared answer is never shown.
	/// </summary>
	IEnumerator GiveReply()
	{
		yield return new WaitForSeconds(1f);

		if (m_CharacterManager.isMoveAround == true)
		{
			speechText.GetComponent<UISorter> ().enabled = true;
			if (isSpeaking == false)
			{			
				bubbleArrow.GetComponent<SpriteRenderer> ().sortingOrder = 5;
				speechText.GetComponent<UISorter> ().sortingLayer = "Layer3";
				speechText.GetComponent<UISorter> ().orderInLayer = 25;
				speechBubble.transform.localPosition = new Vector3 (0, 0.55f, 0);
				speechBubble.SetActive (true);
				speechDeltaTime = 0;
				isSpeaking = true;			
			}
		}
	}

	/// <summary>
	/// Hides a bubble 2 s after it appears, and the time counts only while isMoveAround is true.
	/// Hiding moves the bubble back to the origin and collapses the middle piece; Speak or Reply
	/// resize it before the next show.
	/// </summary>
	public void _UpdateSpeech()
	{
		if (isSpeaking == true && m_CharacterManager.isMoveAround == true)
		{
			speechText.GetComponent<UISorter> ().enabled = true;
			if (speechDeltaTime >= 2f)
			{
				bubbleArrow.GetComponent<SpriteRenderer> ().sortingOrder = 5;
				speechText.GetComponent<UISorter> ().sortingLayer = "Layer3";
				speechText.GetComponent<UISorter> ().orderInLayer = 25;			
				speechBubble.transform.localPosition = new Vector3 (0, 0, 0);			
				bubbleMiddleCenter.localScale = new Vector3 (1, 1, 0);			
				speechBubble.SetActive (false);
				isSpeaking = false;
			} else
			{
				speechDeltaTime += Time.deltaTime;
			}
		}
	}	
	#endregion
}
