using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The first-run walk-through. Day one: story, dig button, first coin, fever, position change,
/// hurdle, stamina. After the day: reward, upgrades, quick upgrade, first floor, stage bonus, item.
/// Each lock holds its button until the step that needs it; the game calls the step methods.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public static Tutorial Instance;

	public bool isPlay = false;

	public bool isButtonLock = false;
	public bool isDigLock = false;
	public bool isHurdleLock = false;
	public bool isFeverLock = false;
	public bool isCoinLock = false;
	public bool isBuildLock = false;
	public bool isUpgradeLock = false;

	public bool isFirstReadyToDig = false;
	public bool isFirstCoinSwiped = false;
	public bool isFirstFeverActivated = false;
	public bool isFirstFeverFinished = false;
	public bool isFirstChangedPosition = false;
	public bool isFirstHurdleRemoved = false;
	public bool isFirstSleep = false;
	public bool isFirstUpgradeMenuOpened = false;
	public bool isFirstUpgradeInfoClosed = false;
	public bool isFirstAllUpgraded = false;
	public bool isFirstBuiltFloor = false;
	public bool isFirstBonusInfo = false;

	public int buttonCount = 0;
	public int upgradeCount = 0;
	public int upgradePointerCount = 0;

	public GameObject digPointer;
	public UIButtonForStartDig digSign;
	public UIButtonForCloseUpgrade closeUpgradeButton;

	// Info panels and pointers, one per step.
	public GameObject coinInfo;
	public GameObject feverPointer;
	public GameObject feverInfo;
	public GameObject changeInfo;
	public GameObject hurdlePointer;
	public GameObject hurdleInfo;
	public GameObject staminaInfo;
	public GameObject rewardInfo;
	public GameObject upgradePointer;
	public GameObject upgradeInfo;
	public GameObject upgradeBlock;
	public GameObject closeUpgradePointer;
	public GameObject quickInfo;
	public GameObject buildPointer;
	public GameObject houseInfo;
	public GameObject floorPointer;
	public GameObject bonusInfo;
	public GameObject itemInfo;

	/// <summary>
	/// The story ends by itself after this many seconds, or at once when it is skipped.
	/// </summary>
	public float storyTime = 8f;

	private enum Step { None, Story, ReadyToDig, Digging, Coin, FeverTap, FeverExplain, ChangeInfo, HurdleTap, HurdleInfo,
		Sleep, DayEnd, Reward, UpgradeMenu, UpgradeInfo, Upgrading, Quick, BuildHouse, HouseInfo, BuildFloor, Bonus, Item, Done }

	private Step m_step = Step.None;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		if (m_step == Step.None)
		{
			HidePanels();
			HidePointers();
		}
		// Past the walk-through every step counts as done: a fever ends after its time.
		if (GameManager.tutCount >= 1)
		{
			UnlockAll();
		}
	}

	/// <summary>
	/// The game does not end the tutorial day itself: when the front digger runs out of stamina,
	/// the stamina info opens here, and its OK button starts the day-end.
	/// </summary>
	void Update()
	{
		if (!isPlay)
		{
			return;
		}

		switch (m_step)
		{
			case Step.Digging:
				if (GameManager.tutCount == 0 && FrontStaminaOut())
				{
					isFirstSleep = true;
					HidePointers();
					Show(staminaInfo, true);
					m_step = Step.Sleep;
				}
				break;

			case Step.FeverTap:
				// The OK button sets this flag on any press; the fever button needs it false.
				isFirstFeverFinished = false;
				break;

			case Step.HouseInfo:
			case Step.BuildFloor:
				// The build button marks the floor built even without the gold; the menu then
				// closes to Home with nothing built, and the walk-through goes on to the item.
				if (isFirstBuiltFloor && !IngameUIManager.isBuilding &&
					GameManager.Instance.currentPlayType == GameManager.PlayType.Home)
				{
					Hide(houseInfo);
					Hide(floorPointer);
					isBuildLock = true;
					Show(itemInfo, true);
					m_step = Step.Item;
				}
				break;
		}
	}

	/// <summary>
	/// A returning player's tutorial object is switched off with isPlay false: every step counts as
	/// done, so fever ends on time and no lock holds.
	/// </summary>
	void OnDisable()
	{
		if (!isPlay)
		{
			UnlockAll();
		}
	}

	/// <summary>
	/// First run (from the start button): locks every button and plays the story. From the
	/// tutorial dig start it only locks again.
	/// </summary>
	public void ButtonLock()
	{
		isPlay = true;
		isButtonLock = true;
		isDigLock = true;
		isFeverLock = true;
		isCoinLock = true;
		isBuildLock = true;
		isUpgradeLock = true;

		if (m_step == Step.None)
		{
			m_step = Step.Story;
			StartCoroutine("StoryTime");
		}
	}

	IEnumerator StoryTime()
	{
		IngameUIManager.Instance.storyInfo.SetActive(true);
		IngameUIManager.Instance.PlayStory();
		yield return new WaitForSeconds(storyTime);
		EndStory();
	}

	public void skipStory()
	{
		if (m_step != Step.Story)
		{
			return;
		}
		StopCoroutine("StoryTime");
		EndStory();
	}

	private void EndStory()
	{
		if (m_step != Step.Story)
		{
			return;
		}
		IngameUIManager.Instance.storyInfo.SetActive(false);
		isFirstReadyToDig = true;
		isDigLock = false;
		Show(digPointer, false);
		digSign.focusEffect.gameObject.SetActive(true);
		digSign.focusEffect.animation.Play("SmallFocus");
		m_step = Step.ReadyToDig;
	}

	/// <summary>
	/// Called by CharacterManager.StartTutorialDig: hurdles wait for their step, and the day runs.
	/// </summary>
	public void HurdleLock()
	{
		isHurdleLock = true;
		if (m_step == Step.ReadyToDig)
		{
			m_step = Step.Digging;
		}
	}

	public void StopPointers()
	{
		HidePointers();
	}

	// Day one

	/// <summary>
	/// The first broken block: the diggers wait (CharacterManager pauses them) until a coin is taken.
	/// </summary>
	public void PauseForCoinTutorial()
	{
		if (!isPlay)
		{
			return;
		}
		isCoinLock = true;
		Show(coinInfo, true);
		m_step = Step.Coin;
	}

	public void FirstCoinSwiped()
	{
		if (!isPlay)
		{
			return;
		}
		isFirstCoinSwiped = true;
		Hide(coinInfo);
		if (m_step == Step.Coin)
		{
			m_step = Step.Digging;
			WalkOn();
		}
	}

	public void PauseForFeverTutorial()
	{
		// With the stamina gone the day is over: the stamina step takes this pause instead.
		if (!isPlay || FrontStaminaOut())
		{
			return;
		}
		isFirstFeverFinished = false;
		isFeverLock = false;
		Show(feverPointer, false);
		m_step = Step.FeverTap;
	}

	public void FirstFeverActivated()
	{
		if (!isPlay)
		{
			return;
		}
		isFirstFeverActivated = true;
		Hide(feverPointer);
	}

	public void PauseForFeverExplain()
	{
		if (m_step != Step.FeverTap)
		{
			return;
		}
		isFeverLock = true;
		Show(feverInfo, true);
		m_step = Step.FeverExplain;
	}

	/// <summary>
	/// OK on the fever info; the button then sets isFirstFeverFinished, which lets fever end.
	/// </summary>
	public void FeverExplained()
	{
		if (m_step != Step.FeverExplain)
		{
			return;
		}
		Hide(feverInfo);
		m_step = Step.Digging;
		CharacterManager.Instance.Resume();
	}

	/// <summary>
	/// The first swap; CharacterManager pauses, and UIButtonForCloseInfo resumes after CloseChangeInfo.
	/// </summary>
	public void ChangePositionTutorial()
	{
		if (!isPlay)
		{
			return;
		}
		Show(changeInfo, true);
		m_step = Step.ChangeInfo;
	}

	public void CloseChangeInfo()
	{
		if (m_step != Step.ChangeInfo)
		{
			return;
		}
		Hide(changeInfo);
		isFirstChangedPosition = true;
		m_step = Step.Digging;
	}

	/// <summary>
	/// The diggers wait (paused by CharacterManager) while the player taps the hurdle away.
	/// </summary>
	public void PlayHurdleTutorial()
	{
		if (!isPlay || FrontStaminaOut())
		{
			return;
		}

		BlockObject hurdle = null;
		List<BlockObject> blocks = BlockManager.Instance.currentBlockList;
		for (int i = 0; i < blocks.Count; i++)
		{
			if (blocks[i].currentType == BlockManager.BlockType.Hurdle)
			{
				hurdle = blocks[i];
				break;
			}
		}

		if (hurdle == null)
		{
			// Nothing to tap: the step is passed, and digging goes on after the caller's Pause.
			isFirstHurdleRemoved = true;
			StartCoroutine("ResumeNextFrame");
			return;
		}

		isHurdleLock = false;
		Show(hurdlePointer, false);
		hurdlePointer.transform.position = hurdle.transform.position;
		m_step = Step.HurdleTap;
	}

	IEnumerator ResumeNextFrame()
	{
		yield return null;
		CharacterManager.Instance.Resume();
	}

	public void OpenHurdleInfo()
	{
		if (!isPlay)
		{
			return;
		}
		isHurdleLock = true;
		Hide(hurdlePointer);
		Show(hurdleInfo, true);
		m_step = Step.HurdleInfo;
	}

	public void CloseHurdleInfo()
	{
		if (m_step != Step.HurdleInfo)
		{
			return;
		}
		Hide(hurdleInfo);
		isFirstHurdleRemoved = true;
		m_step = Step.Digging;
		CharacterManager.Instance.Resume();
	}

	/// <summary>
	/// OK on the stamina info: the day ends (CharacterManager.Stop counts tutCount up to 1).
	/// </summary>
	public void EndStaminaTutorial()
	{
		if (m_step != Step.Sleep)
		{
			return;
		}
		Hide(staminaInfo);
		isCoinLock = false;
		m_step = Step.DayEnd;
		CharacterManager.Instance.StartCoroutine("Stop");
	}

	// After day one

	public void BlockAll()
	{
		isButtonLock = true;
		isDigLock = true;
		isHurdleLock = true;
		isFeverLock = true;
		isBuildLock = true;
		isUpgradeLock = true;
		HidePointers();
	}

	/// <summary>
	/// The reward tops gold up to the six upgrades and the first floor, so neither step can stall.
	/// </summary>
	public void PlayUpgradeTutorial()
	{
		if (!isPlay)
		{
			return;
		}

		int need = GameManager.nextFloorPrice;
		CharacterObject[] characters = CharacterManager.Instance.characters;
		for (int i = 0; i < characters.Length; i++)
		{
			need += (int)(Mathf.Pow(characters[i].info.power, 2.5f) * 5);
			need += (int)(Mathf.Pow(characters[i].info.stamina, 2.5f) * 5);
		}
		if (GameManager.gold < need)
		{
			GameManager.gold = need;
			IngameUIManager.Instance.SetCoin(GameManager.gold);
			GameManager.Instance.SaveData();
		}

		Show(rewardInfo, true);
		m_step = Step.Reward;
	}

	public void CloseRewardInfo()
	{
		if (m_step != Step.Reward)
		{
			return;
		}
		Hide(rewardInfo);
		isUpgradeLock = false;
		Show(upgradePointer, false);
		m_step = Step.UpgradeMenu;
	}

	public void OpenUpgradeInfo()
	{
		if (m_step != Step.UpgradeMenu)
		{
			return;
		}
		isFirstUpgradeMenuOpened = true;
		Hide(upgradePointer);
		Show(upgradeInfo, true);
		m_step = Step.UpgradeInfo;
	}

	/// <summary>
	/// Points at the option whose number is upgradePointerCount; after the sixth, at the close button.
	/// </summary>
	public void ShowUpgradePointers()
	{
		if (!isPlay || !isFirstUpgradeMenuOpened || isFirstAllUpgraded)
		{
			return;
		}
		if (!isFirstUpgradeInfoClosed)
		{
			isFirstUpgradeInfoClosed = true;
			Hide(upgradeInfo);
			m_step = Step.Upgrading;
		}

		UIButtonForUpgradeOption[] options = IngameUIManager.Instance.upgradeOptions;
		for (int i = 0; i < options.Length; i++)
		{
			options[i].pointer.gameObject.SetActive(upgradePointerCount < 6 && options[i].number == upgradePointerCount);
		}

		if (upgradePointerCount >= 6)
		{
			isFirstAllUpgraded = true;
			closeUpgradeButton.gameObject.SetActive(true);
			Show(closeUpgradePointer, false);
		}
	}

	/// <summary>
	/// Covers the rest of the upgrade menu while the pointers lead.
	/// </summary>
	public void Block()
	{
		if (m_step != Step.Upgrading)
		{
			return;
		}
		Show(upgradeBlock, false);
	}

	public void CloseUpgrade()
	{
		if (m_step != Step.Upgrading || !isFirstAllUpgraded)
		{
			return;
		}
		Hide(closeUpgradePointer);
		Hide(upgradeBlock);
		Show(quickInfo, true);
		m_step = Step.Quick;
	}

	public void EndQuickTutorial()
	{
		if (m_step != Step.Quick)
		{
			return;
		}
		Hide(quickInfo);
		isBuildLock = false;
		Show(buildPointer, false);
		m_step = Step.BuildHouse;
	}

	public void OpenHouseInfo()
	{
		if (m_step != Step.BuildHouse)
		{
			return;
		}
		Hide(buildPointer);
		Show(houseInfo, true);
		m_step = Step.HouseInfo;
	}

	public void CloseHouseInfo()
	{
		if (m_step != Step.HouseInfo)
		{
			return;
		}
		Hide(houseInfo);
		Show(floorPointer, false);
		m_step = Step.BuildFloor;
	}

	/// <summary>
	/// The first floor is building; the stage bonus info opens once it stands.
	/// </summary>
	public void PlayBonusTutorial()
	{
		if (!isPlay)
		{
			return;
		}
		isFirstBonusInfo = true;
		isBuildLock = true;
		Hide(houseInfo);
		Hide(buildPointer);
		Hide(floorPointer);
		m_step = Step.Bonus;
		StartCoroutine("WaitForBuild");
	}

	IEnumerator WaitForBuild()
	{
		yield return null;
		while (IngameUIManager.isBuilding)
		{
			yield return null;
		}
		Show(bonusInfo, true);
	}

	public void CloseBonusInfo()
	{
		if (m_step != Step.Bonus || !bonusInfo.activeSelf)
		{
			return;
		}
		Hide(bonusInfo);
		Show(itemInfo, true);
		m_step = Step.Item;
	}

	public void EndItemTutorial()
	{
		if (m_step != Step.Item)
		{
			return;
		}
		Hide(itemInfo);
		Finish();
	}

	/// <summary>
	/// The end: every button free, tutCount one past the day's count, saved. The dig pointer
	/// stays until the next dig (StartDig calls StopPointers while tutCount is below 3).
	/// </summary>
	private void Finish()
	{
		isPlay = false;
		UnlockAll();
		m_step = Step.Done;
		GameManager.tutCount += 1;
		GameManager.Instance.SaveData();
		IngameUIManager.Instance.SetItem();
		Show(digPointer, false);
	}

	private void UnlockAll()
	{
		isButtonLock = false;
		isDigLock = false;
		isHurdleLock = false;
		isFeverLock = false;
		isCoinLock = false;
		isBuildLock = false;
		isUpgradeLock = false;

		isFirstReadyToDig = true;
		isFirstCoinSwiped = true;
		isFirstFeverActivated = true;
		isFirstFeverFinished = true;
		isFirstChangedPosition = true;
		isFirstHurdleRemoved = true;
		isFirstSleep = true;
		isFirstUpgradeMenuOpened = true;
		isFirstUpgradeInfoClosed = true;
		isFirstAllUpgraded = true;
		isFirstBuiltFloor = true;
		isFirstBonusInfo = true;
	}

	/// <summary>
	/// After the first coin the team walks on to the next block, as after any broken block; the
	/// move ends in CharacterManager.Dig.
	/// </summary>
	private void WalkOn()
	{
		CharacterManager cm = CharacterManager.Instance;
		cm.isPaused = false;
		cm.characters[0].cachedSpriteAnimation.Stop(CharacterAnimation.AnimationState.Stop);
		for (int i = 0; i < cm.characters.Length; i++)
		{
			cm.characters[i].characterImage.animation.Play("DigMove");
		}
		cm.isArrangeDirection = true;
	}

	private bool FrontStaminaOut()
	{
		CharacterManager cm = CharacterManager.Instance;
		return cm != null && cm.characters.Length > 0 && cm.characters[0].info.currentStamina <= 0f;
	}

	private void Show(GameObject target, bool isPanel)
	{
		target.SetActive(true);
		if (isPanel)
		{
			target.animation.Play("OpenHurdleInfo");
		}
	}

	private void Hide(GameObject target)
	{
		target.SetActive(false);
	}

	private void HidePointers()
	{
		Hide(digPointer);
		Hide(feverPointer);
		Hide(hurdlePointer);
		Hide(upgradePointer);
		Hide(closeUpgradePointer);
		Hide(buildPointer);
		Hide(floorPointer);
	}

	private void HidePanels()
	{
		Hide(coinInfo);
		Hide(feverInfo);
		Hide(changeInfo);
		Hide(hurdleInfo);
		Hide(staminaInfo);
		Hide(rewardInfo);
		Hide(upgradeInfo);
		Hide(upgradeBlock);
		Hide(quickInfo);
		Hide(houseInfo);
		Hide(bonusInfo);
		Hide(itemInfo);
	}
}
