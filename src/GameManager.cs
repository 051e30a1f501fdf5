using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// The scene's game state: the saved counters (static), the session flags, saving and loading,
/// and the services set up at start. Awake must run before every other Awake in the scene.
/// </summary>
public class GameManager : MonoBehaviour
{
	public enum PlayType
	{
		Main,
		Home,
		UI,
		Dig,
		Block,
		Build,
	}

	public static GameManager Instance;

	public const int maxStages = 11;

	const string SaveKey = "gamedata";
	const string CloudFileName = "gamedata";
	const float SplashSeconds = 2f;

	//-- Saved state
	public static int gold;
	public static int crystal;
	/// <summary>
	/// 1-based; per-stage arrays are read at stage - 1.
	/// </summary>
	public static int stage = 1;
	public static int day = 1;
	public static int breakBlock;
	public static int breakLine;
	public static int breakMonster;
	public static int breakBox;
	public static int digCount;
	public static int feverCount;
	public static int playCount;
	public static int tutCount;
	/// <summary>
	/// The number of stages cleared, also the number of items owned; derived from unlockedStages by
	/// checkUnlocked.
	/// </summary>
	public static int unlockedStage;
	/// <summary>
	/// [n] is set when stage n + 1 is cleared, and grants item n.
	/// </summary>
	public static bool[] unlockedStages = new bool[maxStages];
	public static double[] stageFloors = new double[maxStages];
	public static double[] stageBonusTime = new double[maxStages];
	public static double[] blockCounts = new double[maxStages];
	public static int savingCoin;
	public static int saveCoinLevel;
	public static int collectTotalCount;
	public static bool realEnd;
	public static bool isNewVersion;
	public static bool isLocalPush = true;
	public static string ObjectId;

	public static int currentFloor;

	public static Tapjoy.TJPlacement placement;

	//-- Session state
	public PlayType currentPlayType = PlayType.Main;
	public bool isPaused = false;
	public bool isAdRemoved = false;
	public bool isDoubleCoin = false;
	public bool isGameStarted = false;
	public bool isLowEndDevice = false;
	public UIButtonForGameStart startButton;

	public GoogleAnalyticsV4 googleanalystics;
	public GoogleMobileAdsBannerView bannerView;

	static bool isServiceStarted = false;

	// The save read in Awake; its characters, speeds and pets are applied in Start.
	private GameData2 m_loadedData;
	private bool m_isSceneReady = false;

	/// <summary>
	/// The box is collectable once savingCoin reaches this.
	/// </summary>
	public static double saveCoinLimit
	{
		get { return 100d * (saveCoinLevel + 1); }
	}

	/// <summary>
	/// The stage's scale for block energy, stamina cost per hit (0.2 × this), coin value (this³ ×
	/// row) and box chance (this / 2 in 100): the stage number, so stage 1 is 1 and stage 11 is 11.
	/// </summary>
	public static int magicNumberFromStage
	{
		get { return Mathf.Max(1, stage); }
	}

	/// <summary>
	/// The floors of the current stage's house; 5 when the house gives none.
	/// </summary>
	public static int maxFloors
	{
		get
		{
			HouseObject house = null;
			if (HouseManager.Instance != null)
			{
				if (HouseManager.Instance.housePrefabs != null && stage - 1 < HouseManager.Instance.housePrefabs.Length)
					house = HouseManager.Instance.housePrefabs[stage - 1];
				if (house == null)
					house = HouseManager.Instance.currentHouse;
			}
			if (house != null && house.MaxFloor > 0)
				return house.MaxFloor;
			return 5;
		}
	}

	public static int nextFloor
	{
		get { return currentFloor + 1; }
	}

	/// <summary>
	/// 10 × magic³ × nextFloor³: stage 1 costs 10, 80, 270, 640, 1250; coins grow with magic³ too.
	/// </summary>
	public static int nextFloorPrice
	{
		get
		{
			double m = magicNumberFromStage;
			double f = nextFloor;
			return (int)Math.Min(int.MaxValue, 10d * m * m * m * f * f * f);
		}
	}

	/// <summary>
	/// An amount as the screen shows it, with thousands separators: 1234567 gives "1,234,567".
	/// </summary>
	public static string ChangeCoin(int value)
	{
		return value.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	void Awake()
	{
		Instance = this;
		IngameUIManager.isMain = true;

		// Texts first: UIButtonForGameStart.Awake already refreshes the labels.
		I18NCSVParser.SetCSV(Resources.Load<TextAsset>("I18NTexts").text);
		I18NCSVParser.Instance.Load();

		m_loadedData = ReadSave(PlayerPrefs.GetString(SaveKey, string.Empty));
		ApplyData(m_loadedData);

		ObjectId = PlayerPrefs.GetString("ObjectId", string.Empty);
		if (ObjectId == string.Empty)
		{
			ObjectId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpper();
			PlayerPrefs.SetString("ObjectId", ObjectId);
		}
		isLocalPush = PlayerPrefs.GetInt("LocalPush", 1) == 1;

		PlayGamesPlatform.Activate();
		ClipboardManager.Init();
		placement = Tapjoy.TJPlacement.CreatePlacement("offerwall");
		placement.RequestContent();

		// Once per run: a reload of scene 0 must not register the handlers again.
		if (!isServiceStarted)
		{
			isServiceStarted = true;
			PaymentManager.init();
			Tapjoy.TJCurrency.OnEarnedCurrency += (string currencyName, int amount) =>
			{
				if (amount > 0 && IngameUIManager.Instance != null)
				{
					// Crystals go to reward 2, anything else is gold with the offer text.
					bool isCrystal = currencyName != null && currencyName.ToLower().Contains("crystal");
					IngameUIManager.Instance.RewardOfferwallCoin(amount, isCrystal ? 2 : 1);
				}
			};
		}
	}

	void Start()
	{
		ApplySceneData(m_loadedData);
		m_isSceneReady = true;

		SettingsManager.Instance.GetSoundMusic();
		CharacterManager.Instance.setSpeechTexts();

		IngameUIManager ui = IngameUIManager.Instance;
		ui.coinText.cachedTextMesh.text = ChangeCoin(gold);
		ui.crystalText.cachedTextMesh.text = crystal.ToString();
		ui.dayText.Set(day);
		ui.textObjectId.text = ObjectId;
		SetPushSprite();
		ShowBanner(true);
		// The analytics session runs from here to the quit.
		AnalyzeManager.init();

		StartCoroutine(EndSplash());
	}

	/// <summary>
	/// Saves, so the box goes on filling from now while the game is closed, and ends the analytics session.
	/// </summary>
	void OnApplicationQuit()
	{
		SaveData();
		AnalyzeManager.OnApplicationQuit();
	}

	IEnumerator EndSplash()
	{
		yield return new WaitForSeconds(SplashSeconds);
		IngameUIManager.Instance.isSplashOn = false;
	}

	/// <summary>
	/// Started by name from UIButtonForGameStart: hides the title screen under the 2 s fade and
	/// leaves the game at home.
	/// </summary>
	public IEnumerator HideMain()
	{
		yield return new WaitForSeconds(2f);
		IngameUIManager ui = IngameUIManager.Instance;
		ui.mainScreenUI.gameObject.SetActive(false);
		ui.LoadingButton.SetActive(false);
		ui.gameEndMask.Stop();
		ui.gameEndMask.Play("alphaOff2.0");
		ui.SetItem();
		isGameStarted = true;
		currentPlayType = PlayType.Home;
	}

	#region Save
	/// <summary>
	/// Writes every saved value to PlayerPrefs "gamedata" (base64 of a BinaryFormatter GameData2).
	/// Waits for Start, which first puts the loaded characters and pets back on the scene.
	/// </summary>
	public void SaveData()
	{
		if (!m_isSceneReady)
			return;

		PlayerPrefs.SetString(SaveKey, Convert.ToBase64String(ToBytes(MakeData())));
	}

	GameData2 MakeData()
	{
		GameData2 data = new GameData2();
		data.dayData = day;
		data.coinData = gold;
		data.crystalData = crystal;
		data.savingCoin = savingCoin;
		data.saveCoinLimitData = saveCoinLimit;
		data.saveCoinLevel = saveCoinLevel;
		data.saveCoinTime = new long[maxStages];
		for (int i = 0; i < maxStages; i++)
			data.saveCoinTime[i] = DateTime.UtcNow.Ticks;
		data.isNewVersion = isNewVersion;
		data.breakBlock = breakBlock;
		data.breakLine = breakLine;
		data.breakMonster = breakMonster;
		data.breakBox = breakBox;
		data.stageBonusData = (double[])stageBonusTime.Clone();
		data.currentStageData = stage;
		data.unlockedStages = (bool[])unlockedStages.Clone();
		data.tutCount = tutCount;
		data.feverCount = feverCount;
		data.digCount = digCount;
		data.collectTotalCount = collectTotalCount;
		data.realEnd = realEnd;
		data.isAdRemoved = isAdRemoved;
		data.isDoubleCoin = isDoubleCoin;
		data.stageFloorLevel = (double[])stageFloors.Clone();
		data.blockCounts = (double[])blockCounts.Clone();

		CharacterManager cm = CharacterManager.Instance;
		data.changeSpeedData = cm.changeSpeed;
		data.moveSpeedData = cm.moveSpeed;
		data.characterData = new CharacterInfo[cm.characters.Length];
		for (int i = 0; i < cm.characters.Length; i++)
			data.characterData[i] = cm.characters[i].info;

		data.pet = (bool[])PetManager.Instance.hasPet.Clone();
		data.idxPet = PetManager.Instance.idxCurrentPet;
		return data;
	}

	static byte[] ToBytes(GameData2 data)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			new BinaryFormatter().Serialize(stream, data);
			return stream.ToArray();
		}
	}

	static GameData2 FromBytes(byte[] bytes)
	{
		try
		{
			using (MemoryStream stream = new MemoryStream(bytes))
			{
				return new BinaryFormatter().Deserialize(stream) as GameData2;
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("Save data unreadable: " + e.Message);
			return null;
		}
	}

	static GameData2 ReadSave(string text)
	{
		if (string.IsNullOrEmpty(text))
			return null;
		try
		{
			return FromBytes(Convert.FromBase64String(text));
		}
		catch (FormatException)
		{
			return null;
		}
	}

	/// <summary>
	/// Sets the static state and the ad flags from data; null (a first run) leaves the defaults.
	/// </summary>
	void ApplyData(GameData2 data)
	{
		gold = 0;
		crystal = 0;
		stage = 1;
		day = 1;
		breakBlock = breakLine = breakMonster = breakBox = 0;
		digCount = feverCount = tutCount = playCount = 0;
		savingCoin = saveCoinLevel = collectTotalCount = 0;
		realEnd = isNewVersion = false;
		unlockedStages = new bool[maxStages];
		stageFloors = new double[maxStages];
		stageBonusTime = new double[maxStages];
		blockCounts = new double[maxStages];
		isAdRemoved = isDoubleCoin = false;

		if (data != null)
		{
			day = Mathf.Max(1, ToInt(data.dayData));
			gold = ToInt(data.coinData);
			crystal = ToInt(data.crystalData);
			savingCoin = ToInt(data.savingCoin);
			saveCoinLevel = ToInt(data.saveCoinLevel);
			isNewVersion = data.isNewVersion;
			breakBlock = ToInt(data.breakBlock);
			breakLine = ToInt(data.breakLine);
			breakMonster = ToInt(data.breakMonster);
			breakBox = ToInt(data.breakBox);
			stage = Mathf.Clamp(ToInt(data.currentStageData), 1, maxStages);
			tutCount = ToInt(data.tutCount);
			feverCount = ToInt(data.feverCount);
			digCount = ToInt(data.digCount);
			collectTotalCount = data.collectTotalCount;
			realEnd = data.realEnd;
			isAdRemoved = data.isAdRemoved;
			isDoubleCoin = data.isDoubleCoin;
			CopyInto(data.stageBonusData, stageBonusTime);
			CopyInto(data.stageFloorLevel, stageFloors);
			CopyInto(data.blockCounts, blockCounts);
			if (data.unlockedStages != null)
				Array.Copy(data.unlockedStages, unlockedStages, Math.Min(data.unlockedStages.Length, maxStages));
		}

		checkUnlocked();
		currentFloor = (int)stageFloors[stage - 1];
	}

	/// <summary>
	/// The saved parts that live on scene objects: characters, speeds, pets, the double-coin button.
	/// </summary>
	void ApplySceneData(GameData2 data)
	{
		if (data == null)
			return;

		CharacterManager cm = CharacterManager.Instance;
		if (data.characterData != null)
		{
			for (int i = 0; i < cm.characters.Length && i < data.characterData.Length; i++)
			{
				if (data.characterData[i] != null)
					cm.characters[i].info = data.characterData[i];
			}
		}
		if (data.changeSpeedData > 0)
			cm.changeSpeed = data.changeSpeedData;
		if (data.moveSpeedData > 0)
			cm.moveSpeed = ToInt(data.moveSpeedData);

		PetManager pm = PetManager.Instance;
		for (int i = 0; i < pm.hasPet.Length; i++)
			pm.hasPet[i] = data.pet != null && i < data.pet.Length && data.pet[i];
		pm.idxCurrentPet = (data.idxPet >= 0 && data.idxPet < pm.hasPet.Length && pm.hasPet[data.idxPet]) ? data.idxPet : -1;

		// Each running stage bonus filled the box while the game was closed.
		UIStageBonus[] bonuses = IngameUIManager.Instance.stageBonus;
		for (int i = 0; i < bonuses.Length && i < data.saveCoinTime.Length; i++)
		{
			bonuses[i].Set();
			if (bonuses[i].isBonus)
				savingCoin = (int)Math.Min(savingCoin + bonuses[i].rate * (DateTime.UtcNow.Ticks - data.saveCoinTime[i]) / TimeSpan.TicksPerSecond, saveCoinLimit);
		}

		if (isDoubleCoin)
		{
			UIButtonForDoubleCoin.Instance.isEnabled = true;
			UIButtonForDoubleCoin.Instance.mask.SetActive(true);
		}
	}

	static int ToInt(double value)
	{
		return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, value));
	}

	static void CopyInto(double[] from, double[] to)
	{
		if (from != null)
			Array.Copy(from, to, Math.Min(from.Length, to.Length));
	}
	#endregion

	#region Cloud
	public void SaveToCloud()
	{
		SaveData();
		byte[] bytes = Convert.FromBase64String(PlayerPrefs.GetString(SaveKey, string.Empty));
		PlayGamesPlatform.Instance.SavedGame.CommitUpdate(CloudFileName, bytes, (SavedGameRequestStatus status) =>
		{
			if (status == SavedGameRequestStatus.Success)
				Toast("Saved to the cloud");
			else
				AndroidMessage.Create("Cloud Save", "Saving failed: " + status);
		});
	}

	/// <summary>
	/// Applies the cloud save with the purchases held now, keeps that as the local save and rebuilds
	/// the screen from it.
	/// </summary>
	public void LoadFromCloud()
	{
		PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(CloudFileName, (SavedGameRequestStatus status, byte[] bytes) =>
		{
			GameData2 data = null;
			if (status == SavedGameRequestStatus.Success && bytes != null && bytes.Length > 0)
				data = FromBytes(bytes);
			if (data == null)
			{
				AndroidMessage.Create("Cloud Load", "No saved game found (" + status + ")");
				return;
			}

			// The purchases the player holds now are kept.
			bool adRemoved = isAdRemoved, doubleCoin = isDoubleCoin;
			m_loadedData = data;
			ApplyData(data);
			isAdRemoved |= adRemoved;
			isDoubleCoin |= doubleCoin;
			ApplySceneData(data);
			SaveData();
			RefreshScreen();
			Toast("Loaded from the cloud");
		});
	}

	/// <summary>
	/// Before the game starts only the counters are shown; StartGame builds the rest.
	/// </summary>
	void RefreshScreen()
	{
		IngameUIManager ui = IngameUIManager.Instance;
		ui.coinText.cachedTextMesh.text = ChangeCoin(gold);
		ui.crystalText.cachedTextMesh.text = crystal.ToString();
		ui.dayText.Set(day);
		if (!isGameStarted)
			return;

		SetFloor(currentFloor);
		HouseManager.Instance.MakeHouse(stage, currentFloor, false);
		ui.SetHouseMenu();
		ui.SetPanel();
		ui.HideItem();
		ui.HideItemInfo();
		ui.SetItem();
		ThemeManager.Instance.Set();
		MainObjectManager.instance.setObjectsPosition(true);
		ui.SetStage();
		ui.SetStageMenuDisableBlock();
		SetItemEffect();
		CharacterAnimation.Instance.SetCostume();
		PetManager.Instance.SetUIButton();
		PetManager.Instance.SetPet();
		ui.upgradeMenu.SetUI();
		ui.SetCoin(gold);
		ui.SetCrystal(crystal);
		ui.checkUpgradeCoin();
		ui.checkUpgradeCrystal();
		ui.checkAvilAlter();
		ui.SetQuickButton();
		if (isAdRemoved)
			ui.HideAdsText();
		else
			ui.SetAdsText();
		ui.setDoubleImage();
		ShowBanner(true);
	}

	static void Toast(string text)
	{
		SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ShowToastNotification(text);
	}
	#endregion

	#region Stage and house
	/// <summary>
	/// Records floor as the current stage's floor count, refreshes the stage's bonus and saves; the
	/// house shows it elsewhere.
	/// </summary>
	public void SetFloor(int floor)
	{
		currentFloor = floor;
		stageFloors[stage - 1] = floor;
		if (stage - 1 < IngameUIManager.Instance.stageBonus.Length)
			IngameUIManager.Instance.stageBonus[stage - 1].Set();
		SaveData();
	}

	/// <summary>
	/// SetFloor, and the house shows floor at once.
	/// </summary>
	public void BuildFloor(int floor)
	{
		SetFloor(floor);
		HouseManager.Instance.BuildFloor(floor);
	}

	/// <summary>
	/// unlockedStage from the highest cleared stage, and stage back to 1 if it is not open.
	/// </summary>
	public void checkUnlocked()
	{
		unlockedStage = 0;
		for (int i = 0; i < unlockedStages.Length; i++)
		{
			if (unlockedStages[i])
				unlockedStage = i + 1;
		}

		if (stage < 1 || stage > maxStages || (stage > 1 && !unlockedStages[stage - 2]))
			stage = 1;
	}

	/// <summary>
	/// The current stage back to no floors, no row bonus and the first row; the diggers' stats and
	/// speeds back to their starting values.
	/// </summary>
	public void StageReset()
	{
		int index = stage - 1;
		stageFloors[index] = 0;
		stageBonusTime[index] = 0;
		blockCounts[index] = 0;
		currentFloor = 0;

		HouseManager.Instance.MakeHouse(stage, 0, true);

		IngameUIManager ui = IngameUIManager.Instance;
		ui.ResetProperty();
		ui.ResetChangeSpeed();
		ui.ResetMoveSpeed();
		if (index < ui.stageBonus.Length)
		{
			ui.stageBonus[index].isBonus = false;
			ui.stageBonus[index].Set();
		}

		SetFloor(0);
		ui.SetHouseMenu();
		ui.SetPanel();
		ui.SetQuickButton();
	}

	/// <summary>
	/// The perks of the cleared stages' items: helmet (0), genie hand (1) and boots (2).
	/// </summary>
	public void SetItemEffect()
	{
		CharacterManager cm = CharacterManager.Instance;
		for (int i = 0; i < cm.characters.Length; i++)
			cm.characters[i].SetHelmetEffect();
		cm.SetGenieEffect();
		cm.SetShoesEffect();
	}
	#endregion

	#region Play
	/// <summary>
	/// Toggles the pause; the engine's time stops while paused.
	/// </summary>
	public void Pause()
	{
		isPaused = !isPaused;
		Time.timeScale = isPaused ? 0f : 1f;
	}

	public Vector3 GetCoinUIPos()
	{
		return HudPointIn(IngameUIManager.Instance.coinText.cachedTransform, CoinManager.Instance.cachedTransform);
	}

	public Vector3 GetCrystalUIPos()
	{
		return HudPointIn(IngameUIManager.Instance.crystalText.cachedTransform, CrystalManager.Instance.cachedTransform);
	}

	/// <summary>
	/// A HUD label's point in the local space of the pool under parent. The HUD is drawn by the UI
	/// camera and the pickups by the main camera, so the point goes through the screen.
	/// </summary>
	Vector3 HudPointIn(Transform label, Transform parent)
	{
		Vector3 point = label.position;
		Camera uiCamera = IngameUIManager.Instance.camera;
		Camera worldCamera = CameraManager.Instance.mainCam.camera;
		if (uiCamera != worldCamera)
		{
			Vector3 screen = uiCamera.WorldToScreenPoint(point);
			screen.z = parent.position.z - worldCamera.transform.position.z;
			point = worldCamera.ScreenToWorldPoint(screen);
		}
		point -= parent.position;
		point.z = 0f;
		return point;
	}
	#endregion

	#region Ads and purchases
	/// <summary>
	/// Shows or hides the AdMob banner; never shown once ads are removed.
	/// </summary>
	public void ShowBanner(bool show)
	{
		bannerView.gameObject.SetActive(show && !isAdRemoved);
	}

	/// <summary>
	/// The end-of-day video; watched to the end, it pays the promised gold (IngameUIManager.RewardCoin).
	/// </summary>
	public void ShowInterstitial()
	{
		if (Advertisement.IsReady("video"))
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = (ShowResult result) =>
			{
				if (result == ShowResult.Finished)
					IngameUIManager.Instance.RewardCoin();
			};
			Advertisement.Show("video", options);
		}
	}

	public void RemoveAds()
	{
		isAdRemoved = true;
		ShowBanner(false);
		IngameUIManager.Instance.HideAdsText();
		SaveData();
	}

	public void DoubleCoin()
	{
		isDoubleCoin = true;
		UIButtonForDoubleCoin.Instance.DoubleCoin();
		IngameUIManager.Instance.setDoubleImage();
		SaveData();
	}
	#endregion

	#region Notifications
	/// <summary>
	/// Kept in PlayerPrefs "LocalPush"; off cancels the pending notifications, on re-arms the
	/// saving-box one.
	/// </summary>
	public void setLocalPush(bool on)
	{
		isLocalPush = on;
		PlayerPrefs.SetInt("LocalPush", on ? 1 : 0);
		if (on)
			UIStageBonus.registNotification();
		else
			NotificationManager.CancleNotification();
		SetPushSprite();
	}

	void SetPushSprite()
	{
		IngameUIManager ui = IngameUIManager.Instance;
		ui.setNotificationRenderer.sprite = isLocalPush ? ui.checkSprite : ui.nonCheckSprite;
	}
	#endregion
}
