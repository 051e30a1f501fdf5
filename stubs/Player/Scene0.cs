// Plays the Unity engine's part: scene 0 as the engine would load it. The scene data is not here,
// so this names the components the scene holds, in the order their Awake calls need (jobs.md 6),
// the inspector values the code relies on (jobs.md 5), and how the blank scene fills the rest.
using System;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static class Scene0
	{
		static T Add<T>(string name) where T : Component { return Add<T>(name, null); }

		/// <summary>A scene object of its own holding T; a touch handler also gets a collider.</summary>
		static T Add<T>(string name, Transform parent) where T : Component
		{
			GameObject go = Engine.SceneObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			T c = go.AddComponent<T>();
			if (c is UITouchEventHandler) go.AddComponent<BoxCollider2D>();
			return c;
		}

		static void Sends(string name, Component receiver, string method)
		{
			UIButton button = Add<UIButton>(name);
			button.eventReceiver = receiver.gameObject;
			button.eventMethodName = method;
		}

		static void Blank(string field, BlankSpec spec) { Engine.Blanks[field] = spec; }

		static void Length(string field, int length)
		{
			BlankSpec spec = new BlankSpec();
			spec.Length = length;
			Blank(field, spec);
		}

		static BlankSpec Prefab(params Type[] components)
		{
			BlankSpec spec = new BlankSpec();
			spec.Prefab = true;
			spec.Components = i => components;
			return spec;
		}

		static BlankSpec Holding(Action<Component, int> setup, params Type[] components)
		{
			BlankSpec spec = new BlankSpec();
			spec.Components = i => components;
			spec.Setup = setup;
			return spec;
		}

		public static void Build(int level)
		{
			Engine.Blanks.Clear();
			Engine.NamedOnly.Clear();
			Engine.NamedOnly.Add(typeof(CharacterObject));
			Engine.BeginScene();
			Arrays();
			Prefabs();

			// 1. The pool, the game's state and the walk-through come first (jobs.md 6.2).
			Add<ObjectPool>("ObjectPool");
			GameManager gameManager = Add<GameManager>("GameManager");
			Add<GoogleMobileAdsBannerView>("GoogleMobileAdsBannerView");
			Add<Tutorial>("Tutorial");
			Add<SettingsManager>("SettingsManager");
			Add<LanguageSetter>("LanguageSetter");
			Add<FontHelper>("FontHelper");
			Add<AudioManager>("AudioManager");

			// 2. The camera rig: the main camera carries the touch sensor.
			CameraManager cameraManager = Add<CameraManager>("CameraManager");
			GameObject mainCamera = Engine.SceneObject("MainCamera");
			mainCamera.tag = "MainCamera";
			mainCamera.transform.SetParent(cameraManager.transform, false);
			mainCamera.AddComponent<Camera>();
			mainCamera.AddComponent<CameraObject>();
			mainCamera.AddComponent<UI2DTouchSensor>();

			// 3. The screens the managers below read in their Awake.
			Add<UIHouseMenu>("UIHouseMenu");
			Add<UIUpgradeMenu>("UIUpgradeMenu");
			Add<UIUpgradeSpeed>("UIUpgradeSpeed");
			for (int i = 0; i < 3; i++) Add<UIUpgradeContent>("UIUpgradeContent" + (i + 1));
			Add<UIDisplaySavingCoin>("UIDisplaySavingCoin");
			Add<UIDoubleCoinChance>("UIDoubleCoinChance");
			Add<UIEndScreen>("UIEndScreen");
			Add<UIItemScreen>("UIItemScreen");
			Add<UIUnlockedScreen>("UIUnlockedScreen");
			Add<UIStageMenu>("UIStageMenu");
			Add<UIDisplayDay>("UIDisplayDay");
			Book(Add<CollectionUI>("CollectionUI"));

			// The in-game UI, on its own camera: every coin reads it in its Awake.
			IngameUIManager ui = Add<IngameUIManager>("IngameUIManager");
			ui.gameObject.AddComponent<Camera>();
			Map(ui);

			// 4. The managers and their pools.
			Add<CoinManager>("CoinManager");
			Add<CrystalManager>("CrystalManager");
			Add<BackBlockManager>("BackBlockManager");
			Add<GroundBlockManager>("GroundBlockManager");
			Add<SideBlockManager>("SideBlockManager");
			BlockManager blocks = Add<BlockManager>("BlockManager");
			blocks.marginX = blocks.marginY = 1f; // the shaft's 7 blocks a row from x = 3 to -3, one apart, so each is touched alone
			Add<BonusManager>("BonusManager");
			Add<HurdleManager>("HurdleManager");
			Add<EffectManager>("EffectManager");
			Add<HouseManager>("HouseManager");
			Add<ReviewManager>("ReviewManager");
			Add<ThemeManager>("ThemeManager");
			Add<ResourcesManager>("ResourcesManager");
			Add<MainBackgroundManager>("MainBackgroundManager");
			Add<BackgroundManager>("BackgroundManager");
			Add<MainObjectManager>("MainObjectManager");
			Add<MainScreenBg>("MainScreenBg");
			Add<StageMenuScroll>("StageMenuScroll").gameObject.AddComponent<BoxCollider2D>().gameObject.layer = LayerMask.NameToLayer("ScrollLayer");

			// 5. The three diggers and their manager.
			CharacterManager characters = Add<CharacterManager>("CharacterManager");
			characters.changeSpeed = 4f;
			// The team steps one block at a time between the shaft's walls, from its start above onto the first row.
			characters.marginX = characters.marginY = blocks.marginX;
			characters.minX = blocks.blockStartX;
			characters.maxX = -blocks.blockStartX;
			characters.transform.localPosition = characters.startPos;
			characters.startMarginY = characters.startPos.y - characters.marginY - blocks.blockStartY;
			characters.isMoveAround = true; // at home from the start, as after each day
			Add<PetManager>("PetManager", characters.transform).isMoveAround = true; // the pet keeps to the team's space
			for (int i = 1; i <= 3; i++)
			{
				CharacterObject c = Add<CharacterObject>("character" + i, characters.transform);
				c.gameObject.AddComponent<CharacterAnimation>();
				c.Id = i;
				c.info = new CharacterInfo { type = (CharacterInfo.EquipmentType)(i - 1) };
			}
			GameObject feverLeft = Engine.SceneObject("UIFeverLeft");
			GameObject feverRight = Engine.SceneObject("UIFeverRight");
			characters.UIFeverLeft = feverLeft;
			characters.UIFeverRight = feverRight;
			// Each side holds its gauge (UIButtonForStartDig shows one); the right one, the default side, is the UI's and wakes last as Instance.
			Add<UIButtonForFeverMode>("UIButtonForFeverModeLeft", feverLeft.transform);
			ui.feverButton = Add<UIButtonForFeverMode>("UIButtonForFeverMode", feverRight.transform);

			// 6. The buttons.
			Add<UIButtonForGameStart>("UIButtonForGameStart");
			Add<UIButtonForQuit>("UIButtonForQuit");
			Add<UIButtonForCloseQuit>("UIButtonForCloseQuit");
			Add<UIButtonForStartDig>("UIButtonForStartDig");
			Add<UIButtonForPause>("UIButtonForPause");
			Add<UIButtonForScreenResume>("UIButtonForScreenResume");
			Add<UIButtonForScreenGiveup>("UIButtonForScreenGiveup");
			GameObject feverSide = Engine.SceneObject("FeverSide");
			Add<UIButtonForFeverDirection>("UIButtonForFeverDirectionLeft", feverSide.transform).direction = UIButtonForFeverDirection.FeverButtonDirection.Left;
			Add<UIButtonForFeverDirection>("UIButtonForFeverDirectionRight", feverSide.transform).direction = UIButtonForFeverDirection.FeverButtonDirection.Right;
			Add<UIButtonCloseTipButton>("UIButtonCloseTipButton");
			Add<UIButtonForAdWatch>("UIButtonForAdWatch");
			Add<UIButtonForAdClose>("UIButtonForAdClose");
			Add<UIButtonForOKButton>("UIButtonForOKButton");
			Add<UIButtonForCloseInfo>("UIButtonForCloseInfo");
			Add<UIButtonForCloseBonusInfo>("UIButtonForCloseBonusInfo");
			Add<UIButtonForCloseHouseInfo>("UIButtonForCloseHouseInfo");
			Add<UIButtonForCloseHurdleInfo>("UIButtonForCloseHurdleInfo");
			Add<UIButtonCloseRewardInfoButton>("UIButtonCloseRewardInfoButton");
			Add<UIButtonForCloseUpgradeInfo>("UIButtonForCloseUpgradeInfo");
			Add<UIButtonForUpgrade>("UIButtonForUpgrade");
			Add<UIButtonForCloseUpgrade>("UIButtonForCloseUpgrade");
			for (int i = 0; i < 6; i++)
			{
				UIButtonForUpgradeOption option = Add<UIButtonForUpgradeOption>("UIButtonForUpgradeOption" + (i % 2 == 0 ? "Power" : "Stamina") + (i / 2 + 1));
				option.characterType = i / 2;
				option.propertyType = i % 2;
				option.number = i;
			}
			Add<UIButtonForUpgradeChangeSpeed>("UIButtonForUpgradeChangeSpeed");
			Add<UIButtonForUpgradeMoveSpeed>("UIButtonForUpgradeMoveSpeed");
			Add<UIButtonForQuickUpgrade>("UIButtonForQuickUpgrade");
			Add<UIButtonForBuildHouse>("UIButtonForBuildHouse");
			Add<UIButtonForBuildFloor>("UIButtonForBuildFloor");
			Add<UIButtonForCloseHouseMenu>("UIButtonForCloseHouseMenu");
			Add<UIButtonForEnterStage>("UIButtonForEnterStage");
			for (int i = 0; i < 3; i++) Add<UIButtonForSkipStory>("UIButtonForSkipStory" + i).episodeNumber = i;
			Add<UIButtonForStageMenu>("UIButtonForStageMenu");
			Add<UIButtonForCloseStage>("UIButtonForCloseStage");
			Add<UIButtonForStageReset>("UIButtonForStageReset");
			foreach (GameManager.PlayType type in new[] { GameManager.PlayType.Home, GameManager.PlayType.UI })
			{
				string where = type == GameManager.PlayType.Home ? "" : "InMenu";
				Add<UIButtonForOpenBook>("UIButtonForOpenBook" + where).targetType = type;
				Add<UIButtonForOpenShop>("UIButtonForOpenShop" + where).targetType = type;
				Add<UIButtonForPet>("UIButtonForPet" + where).targetType = type;
			}
			Add<UIButtonForCloseBook>("UIButtonForCloseBook");
			Add<UIButtonForCloseShop>("UIButtonForCloseShop");
			Add<UIButtonForBuyGold>("UIButtonForBuyGold");
			for (int i = 0; i < 5; i++) Add<UIButtonForPurchase>("UIButtonForPurchase" + i).Index = i;
			Add<UIButtonForClosePurchase>("UIButtonForClosePurchase");
			Add<UIButtonForDoubleCoin>("UIButtonForDoubleCoin");
			Add<UIButtonForRestoreButton>("UIButtonForRestoreButton");
			Add<UIButtonForFreeCoins>("UIButtonForFreeCoins");
			Add<BonusCoinStore>("BonusCoinStore");
			Add<UIButtonForCoinCollection>("UIButtonForCoinCollection");
			Add<UIButtonForCoinCollection>("UIButtonForCoinCollectionDouble").isDoubleCoinButton = true;
			Add<UIButtonForCloseSaveCoin>("UIButtonForCloseSaveCoin");
			Add<UIButtonForCloseSaveCoin>("UIButtonForCloseDoubleCoin").isDoubleCoinUI = true;
			Add<UIButtonForSaveCoinUpgrade>("UIButtonForSaveCoinUpgrade");
			for (int i = 0; i < 3; i++) Add<UIButtonForPetPopup>("UIButtonForPetPopup" + i).petType = (PetManager.PetType)i;
			Add<UIButtonForClosePetMenu>("UIButtonForClosePetMenu");
			Add<UIButtonForClosePetDialog>("UIButtonForClosePetDialog");
			Add<UIButtonForSettings>("UIButtonForSettings");
			Add<UIButtonForCloseSettings>("UIButtonForCloseSettings");
			Add<UIButtonForMusic>("UIButtonForMusic");
			Add<UIButtonForSound>("UIButtonForSound");
			for (int i = 0; i < 9; i++) Add<UIButtonForLanageChange>("UIButtonForLanageChange" + i).id = i;
			// Panels that no class opens: plain UIButtons sending the UI's open method on click.
			Sends("UIButtonForLanguageSetter", ui, "OpenLanguageSetter");
			Sends("UIButtonForPurchaseWindow", ui, "OpenPurchaseWindow");
			Sends("UIButtonForPromotion", ui, "OpenPromotion");
			Add<UIButtonForSetNotification>("UIButtonForSetNotification");
			Add<UIButtonForCredit>("UIButtonForCredit");
			Add<UIButtonForCloseCredit>("UIButtonForCloseCredit");
			Add<UIButtonForCopyID>("UIButtonForCopyID");
			Add<UIButtonForSave>("UIButtonForSave");
			Add<UIButtonForLoad>("UIButtonForLoad");
			Add<UIButtonForAchievement>("UIButtonForAchievement");
			Add<UIButtonForOpenReviewUI>("UIButtonForOpenReviewUI").isReviewButtonClick = true;
			for (int i = 0; i < 3; i++)
			{
				UIButtonForCloseReviewUI close = Add<UIButtonForCloseReviewUI>("UIButtonForCloseReviewUI" + i);
				close.Id = i;
				close.reviewOn = i < 2; // 0 rate and 1 later sit on the review variant, 2 on the other one
			}
			for (int i = 0; i < 5; i++) Add<UIButtonForStarButton>("UIButtonForStarButton" + i).Id = i;
			for (int i = 0; i < 3; i++) Add<UIBUttonForPromotionPage>("UIBUttonForPromotionPage" + i).Id = i;

			Engine.EndScene();
		}

		/// <summary>The stage map: content / stage node / stage button / its disabled block, the stages apart.</summary>
		static void Map(IngameUIManager ui)
		{
			GameObject map = Engine.SceneObject("Map");
			map.transform.position = new Vector3(5000f, 5000f, 0f);
			GameObject content = Engine.SceneObject("MapContent");
			content.transform.SetParent(map.transform, false);
			ui.stageDisableBlocks = new SpriteRenderer[GameManager.maxStages];
			for (int i = 0; i < GameManager.maxStages; i++)
			{
				GameObject node = Engine.SceneObject("MapStage" + (i + 1));
				node.transform.SetParent(content.transform, false);
				node.transform.localPosition = new Vector3(3f * i, 0f, 0f);
				UIButtonForChangeStage button = Add<UIButtonForChangeStage>("UIButtonForChangeStage" + (i + 1), node.transform);
				button.stage = i + 1;
				button.transform.localPosition = Vector3.zero;
				GameObject block = Engine.SceneObject("stageDisableBlock" + (i + 1));
				block.transform.SetParent(button.transform, false);
				ui.stageDisableBlocks[i] = block.AddComponent<SpriteRenderer>();
			}
		}

		/// <summary>The collection book: each item slot's sprite under its own slot button.</summary>
		static void Book(CollectionUI book)
		{
			book.ItemSlot = new SpriteRenderer[GameManager.maxStages - 1];
			for (int i = 0; i < book.ItemSlot.Length; i++)
			{
				UIButtonForCollectionInfo slot = Add<UIButtonForCollectionInfo>("UIButtonForCollectionInfo" + (i + 1), book.transform);
				slot.itemId = i;
				book.ItemSlot[i] = Engine.SceneObject("ItemSlot" + (i + 1)).AddComponent<SpriteRenderer>();
				book.ItemSlot[i].transform.SetParent(slot.transform, false);
			}
		}

		/// <summary>Array lengths the code relies on (jobs.md 5.1); other arrays get one per stage.</summary>
		static void Arrays()
		{
			Length("IngameUIManager.quickInfos", 6);
			Length("IngameUIManager.mapText", 2 * GameManager.maxStages);
			Length("AudioManager.sfxList", (int)AudioManager.SFXType.EndOfIndex);
			Length("BackgroundSprites.sprites", 44);
			Length("ThemeManager.SideBlock", 22);
			Length("Cloud.cloudSprites", 12);
			// The tip labels' fonts: a title and three small lines (LanguageSetter.SetFont reads them).
			Blank("LanguageSetter.tipTitleText", Holding((c, i) => c.GetComponent<FontData>().currentFontType = new FontType(true, false, false), typeof(TextMesh), typeof(FontData)));
			BlankSpec tips = Holding((c, i) => c.GetComponent<FontData>().currentFontType = new FontType(false, true, false), typeof(TextMesh), typeof(FontData));
			tips.Length = 3;
			Blank("LanguageSetter.tipTexts", tips);
			Length("CollectionUI.ItemIcon", GameManager.maxStages - 1);
			Length("CollectionUI.textItem", GameManager.maxStages - 1);
			Length("CollectionUI.textavailable", GameManager.maxStages - 1);
			Length("CollectionUI.textInfo", GameManager.maxStages - 1);
			Length("CollectionUI.itemInfos", GameManager.maxStages - 1);

			BlankSpec pets = Holding((c, i) => ((PetObject)c).Id = i, typeof(PetAnimation), typeof(PetObject));
			pets.Length = 3;
			Blank("PetManager.pets", pets);
			Blank("IngameUIManager.princess", Holding(null, typeof(Princess), typeof(PrincessAnimation)));
			Blank("IngameUIManager.itemTransform", Holding((c, i) => c.GetComponent<UIButtonForItemInfo>().itemId = i, typeof(UIButtonForItemInfo), typeof(CircleCollider2D)));

			BlankSpec unset = new BlankSpec();
			unset.Unset = true;
			Blank("HouseManager.currentHouse", unset);
			Blank("CharacterManager.pet", unset);
			Blank("IngameUIManager.currentOption", unset);
		}

		/// <summary>The prefabs the managers copy, with the components their copies hold.</summary>
		static void Prefabs()
		{
			Blank("BlockManager.blockGameObject", Prefab(typeof(BlockObject), typeof(UIButtonForBreakHurdle), typeof(BoxCollider2D)));
			Blank("BonusManager.bonusGameObject", Prefab(typeof(BonusObject), typeof(UIButtonForTreasureBox), typeof(BoxCollider2D)));
			Blank("CoinManager.coinGameObject", Prefab(typeof(CoinObject)));
			Blank("CrystalManager.crystalGameObject", Prefab(typeof(CrystalObject)));
			Blank("HurdleManager.hurdleGameObject", Prefab(typeof(HurdleObject)));
			Blank("BackBlockManager.blockBackGameObject", Prefab(typeof(BackgroundObject)));
			Blank("GroundBlockManager.blockGroundGameObject", Prefab(typeof(BackgroundObject)));
			Blank("SideBlockManager.blockWallGameObject", Prefab(typeof(BackgroundObject)));

			// Houses: five stacked floors in the first stages, then one picture per floor up to ten.
			BlankSpec houses = new BlankSpec();
			houses.Prefab = true;
			houses.Length = GameManager.maxStages;
			houses.Components = i => new[] { i < 5 ? typeof(HouseObject) : typeof(HouseStructuredHouse) };
			houses.Setup = (c, i) => ((HouseObject)c).MaxFloor = i < 5 ? 5 : 10;
			Blank("HouseManager.housePrefabs", houses);
		}
	}
}
