/*
 * Checks upgrades, house floors, stage clears, the stage map, items and the collection book
 * through the command-driven Session. Each test seeds progress (gold, crystals, stats, and stages
 * through At) inside StartReturning's setup, which runs before the game saves and restarts. It
 * then taps menu buttons and reads both the manager singletons and "text field: value" lines from
 * "show". Prices in the Theory cases fit 5 × level^2.5 for upgrades and 10 × stage³ × (floor + 1)³
 * for floors, in both cases cut down to a whole number. Restart, or a bare Game.Start, shows what
 * was saved and what was not.
 */
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Growth (jobs.md 2 C): upgrades, house floors, stage clears, stages, items and the collection book.</summary>
	public class GrowthTests : GameTest
	{
		/// <summary>
		/// The asserts search this dump for "text field: value\n". The trailing newline ends the
		/// value, so "Lv.3" cannot match "Lv.30".
		/// </summary>
		string Show() { return Game.Run("show"); }

		/// <summary>
		/// Reads character i's info afresh on each call, so it reflects the current managers after
		/// a Restart.
		/// </summary>
		static CharacterInfo Info(int i) { return CharacterManager.Instance.characters[i].info; }

		/// <summary>Stages before `stage` cleared with their houses complete; `stage` current with `floor` floors.</summary>
		static void At(int stage, int floor)
		{
			// Stage 1 runs no pass, leaving every earlier flag and floor untouched.
			for (int i = 0; i < stage - 1; i++)
			{
				GameManager.unlockedStages[i] = true;
				// Houses of the first five stages count as complete at 5 floors, and later ones at
				// 10. For example, At(10, 9) flags stages 1 to 9 with 5, 5, 5, 5, 5, 10, 10, 10,
				// 10 and sets stageFloors[9] to 9.
				GameManager.stageFloors[i] = i < 5 ? 5 : 10;
			}
			GameManager.stage = stage;
			GameManager.stageFloors[stage - 1] = floor;
		}

		/// <summary>Builds the last floor of the current house from home.</summary>
		void BuildLastFloor()
		{
			// This needs the current house to be one floor short. The asserts check that the tap
			// reached maxFloors and turned the play type to Block.
			Play("tap UIButtonForBuildHouse", "tap UIButtonForBuildFloor");
			Assert.Equal(GameManager.maxFloors, GameManager.currentFloor);
			Assert.Equal(GameManager.PlayType.Block, GameManager.Instance.currentPlayType);
		}

		// ------------------------------------------------------------ the jobs

		[Fact]
		public void J15_UpgradeMenuOpensFromHomeAndSavesWhenClosed()
		{
			StartReturning(() => GameManager.gold = 100);
			Play("tap UIButtonForUpgrade");
			Assert.Equal(GameManager.PlayType.UI, GameManager.Instance.currentPlayType);
			Assert.True(IngameUIManager.Instance.isUpgrade);
			Play("tap UIButtonForUpgradeOptionPower1");
			Game.Start(); // the process ends without a quit
			// The menu was never closed, so the saved power of 1 and gold of 100 come back and the
			// purchase is lost.
			Assert.Equal(1, Info(0).power);
			Assert.Equal(100, GameManager.gold);

			Play("wait 3", "tap UIButtonForGameStart", "wait 3", "tap UIButtonForUpgrade", "tap UIButtonForUpgradeOptionPower1", "tap UIButtonForCloseUpgrade");
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
			Assert.False(IngameUIManager.Instance.isUpgrade);
			Restart();
			// Closing the menu saved the purchase: power 2, paid at the level-1 price of 5, so 95
			// gold remains.
			Assert.Equal(2, Info(0).power);
			Assert.Equal(95, GameManager.gold);
		}

		[Fact]
		public void J16_PowerAndStaminaUpgradesAreBoughtWithGold()
		{
			StartReturning(() => GameManager.gold = 1000);
			// Character 1's power goes from 1 to 2 for 5 and from 2 to 3 for 28, and character 2's
			// stamina goes from 1 to 2 for 5. That is 38 in all, leaving 962.
			Play("tap UIButtonForUpgrade", "tap UIButtonForUpgradeOptionPower2", "tap UIButtonForUpgradeOptionPower2", "tap UIButtonForUpgradeOptionStamina3");
			Assert.Equal(3, Info(1).power);
			Assert.Equal(2, Info(2).stamina);
			Assert.Equal(1000 - 5 - 28 - 5, GameManager.gold);
			string screen = Show();
			Assert.Contains("text coinText: 962\n", screen);
			Assert.Contains("text powerLevelText: Lv.3\n", screen);
			// The level-3 price is 5 × 3^2.5 ≈ 77.9, shown as 77.
			Assert.Contains("text powerPriceText: 77\n", screen);
		}

		[Fact]
		public void J17_SwapSpeedIsBoughtWithCrystalsAndRefusedWhenShort()
		{
			StartReturning(() => GameManager.crystal = 20);
			// Two purchases take 15 of the 20 crystals and bring the swap speed to 5, up from the
			// 4 seen elsewhere.
			Play("tap UIButtonForUpgrade", "tap UIButtonForUpgradeChangeSpeed", "tap UIButtonForUpgradeChangeSpeed");
			Assert.Equal(5f, CharacterManager.Instance.changeSpeed);
			Assert.Equal(5, GameManager.crystal);
			Assert.Contains("text crystalText: 5\n", Show());
			// With 5 crystals left, the third tap changes neither the speed nor the crystals.
			Play("tap UIButtonForUpgradeChangeSpeed", "tap UIButtonForCloseUpgrade");
			Assert.Equal(5f, CharacterManager.Instance.changeSpeed);
			Assert.Equal(5, GameManager.crystal);
			Restart();
			Assert.Equal(5f, CharacterManager.Instance.changeSpeed);
		}

		[Fact]
		public void J18_MoveSpeedIsBoughtWithCrystals()
		{
			StartReturning(() => GameManager.crystal = 20);
			// The asserts allow two purchases, costing 5 and then 10, taking the speed from 30 to
			// 32. The third tap, with 5 crystals left, buys nothing.
			Play("tap UIButtonForUpgrade", "tap UIButtonForUpgradeMoveSpeed", "tap UIButtonForUpgradeMoveSpeed", "tap UIButtonForUpgradeMoveSpeed", "tap UIButtonForCloseUpgrade");
			Assert.Equal(32, CharacterManager.Instance.moveSpeed);
			Assert.Equal(20 - 5 - 10, GameManager.crystal);
			Restart();
			Assert.Equal(32, CharacterManager.Instance.moveSpeed);
		}

		[Fact]
		public void J19_QuickUpgradeBuysTheCheapestStatAndSaves()
		{
			StartReturning(() =>
			{
				GameManager.gold = 100;
				// Every stat is set to level 2, whose price is 28, and then character 1's stamina
				// is lowered to level 1, priced at 5, so that stat is the cheapest.
				for (int i = 0; i < 3; i++) Info(i).power = Info(i).stamina = 2;
				Info(1).stamina = 1;
			});
			Assert.Contains("text quickPriceText: 5\n", Show());
			Play("tap UIButtonForQuickUpgrade");
			Assert.Equal(2, Info(1).stamina);
			Assert.Equal(95, GameManager.gold);
			// With every stat now at level 2, the cheapest price becomes 28.
			Assert.Contains("text quickPriceText: 28\n", Show());
			Restart();
			Assert.Equal(2, Info(1).stamina);
			Assert.Equal(95, GameManager.gold);
		}

		[Fact]
		public void J20_FloorIsBuiltFromTheHouseMenuAndSaved()
		{
			StartReturning(() => GameManager.gold = 100);
			Play("tap UIButtonForBuildHouse");
			Assert.Equal(GameManager.PlayType.UI, GameManager.Instance.currentPlayType);
			string menu = Show();
			Assert.Contains("text floorText: 1\n", menu);
			// The first floor on stage 1 costs 10, which is 10 × 1³ × 1³.
			Assert.Contains("text priceText: 10\n", menu);
			Play("tap UIButtonForBuildFloor");
			Assert.Equal(90, GameManager.gold);
			Assert.Equal(1, GameManager.currentFloor);
			// The building flag stays set until the four-second wait has passed, and then the play
			// type is back to Home.
			Assert.True(IngameUIManager.isBuilding);
			Play("wait 4");
			Assert.False(IngameUIManager.isBuilding);
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
			// The first floor starts the stage's bonus: the saving box fills at a coin a second.
			Assert.InRange(GameManager.savingCoin, 3, 4);
			Restart();
			Assert.Equal(1, GameManager.stageFloors[0]);
			Assert.Equal(90, GameManager.gold);
		}

		[Fact]
		public void J21_LastFloorOfALandmarkClearsTheStageGrantsItsItemAndTheLastRewardsCrystals()
		{
			// Stage 10 with 9 floors, so BuildLastFloor completes it. The one crystal held
			// beforehand makes the later 31 show that 30 were paid.
			StartReturning(() => { GameManager.gold = int.MaxValue; GameManager.crystal = 1; At(10, 9); });
			BuildLastFloor();
			Play("wait 8");
			// Flag 9 is stage 10's own clear, and unlockedStage moves to 10.
			Assert.True(GameManager.unlockedStages[9]);
			Assert.Equal(10, GameManager.unlockedStage);
			Assert.Contains("text itemName: Statue of Liberty\n", Show());
			Play("wait 8");
			// After the item, 30 crystals are added and the next stage, Space, is offered in UI.
			Assert.Equal(31, GameManager.crystal);
			Assert.Equal(GameManager.PlayType.UI, GameManager.Instance.currentPlayType);
			Assert.Contains("text stageName: Space\n", Show());
			Restart();
			Assert.True(GameManager.unlockedStages[9]);
			Assert.Equal(31, GameManager.crystal);
		}

		[Fact]
		public void J21_FourthHouseSavesThePrincessAndTheEpisodeStoryLeadsToTheUnlock()
		{
			// At's rule gives stage 4 a 5-floor house, so 4 floors is one short.
			StartReturning(() => { GameManager.gold = int.MaxValue; At(4, 4); });
			BuildLastFloor();
			Play("wait 6");
			// Clearing the fourth house sets isNewVersion and shows the end screen, the story and
			// the princess.
			Assert.True(GameManager.isNewVersion);
			Assert.True(GameManager.unlockedStages[3]);
			Assert.True(UIEndScreen.instance.screen.activeSelf);
			Assert.True(UIEndScreen.instance.story.activeSelf);
			Assert.True(IngameUIManager.Instance.princess.gameObject.activeSelf);
			Play("wait 13");
			Assert.False(UIEndScreen.instance.story.activeSelf);
			Assert.Contains("text itemName: Ring of the Princess\n", Show());
		}

		[Fact]
		public void J22_AfterTheFirstHouseTheNextStageIsEnteredWithTheHelmet()
		{
			StartReturning(() => { GameManager.gold = int.MaxValue; At(1, 4); });
			BuildLastFloor();
			// Sixteen seconds take the clear through to the offer of the next stage, Desert.
			Play("wait 16");
			Assert.Contains("text stageName: Desert\n", Show());
			Play("tap UIButtonForEnterStage", "wait 3");
			Assert.Equal(2, GameManager.stage);
			Assert.Equal(0, GameManager.currentFloor);
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
			// On entering stage 2 the front character has a helmet effect of 1.3, and the new
			// house starts at floor 0.
			Assert.Equal(1.3f, CharacterManager.Instance.characters[0].helmetEffect);
			Assert.Contains("text stageText: Desert\n", Show());
			Restart();
			Assert.Equal(2, GameManager.stage);
			Assert.True(GameManager.unlockedStages[0]);
		}

		[Fact]
		public void J23_SkippingTheEpisodeStoryUnlocksAtOnce()
		{
			StartReturning(() => { GameManager.gold = int.MaxValue; At(4, 4); });
			BuildLastFloor();
			Play("wait 6", "tap UIButtonForSkipStory2", "wait 3");
			Assert.False(UIEndScreen.instance.story.activeSelf);
			// Session.Find gives null once the skip button is gone.
			Assert.Null(Session.Find("UIButtonForSkipStory2"));
			Assert.Contains("text itemName: Ring of the Princess\n", Show());
		}

		[Fact]
		public void J23_SkippingTheEndingReloadsTheTitleScreen()
		{
			// Stage 11 with 9 floors: its last floor leads to realEnd.
			StartReturning(() => { GameManager.gold = int.MaxValue; At(11, 9); });
			BuildLastFloor();
			Play("wait 8");
			Assert.True(GameManager.realEnd);
			Assert.True(IngameUIManager.Instance.beContinueObject.activeSelf);
			Play("tap UIButtonForSkipStory0", "wait 1");
			Assert.True(IngameUIManager.isMain);
			Assert.Equal(GameManager.PlayType.Main, GameManager.Instance.currentPlayType);
			// Skipping back to the title keeps the finished house's 10 floors in stageFloors[10].
			Assert.Equal(10, GameManager.stageFloors[10]);
		}

		[Fact]
		public void J23_SkippingTheOpeningStoryReadiesTheFirstDig()
		{
			// A new player with no save sees the opening story after the title.
			Play("wait 3", "tap UIButtonForGameStart", "wait 3");
			Assert.True(IngameUIManager.Instance.storyInfo.activeSelf);
			Play("tap UIButtonForSkipStory1");
			Assert.False(IngameUIManager.Instance.storyInfo.activeSelf);
			Assert.True(Tutorial.Instance.isFirstReadyToDig);
			Assert.False(Tutorial.Instance.isDigLock);
		}

		[Fact]
		public void J24_StageMapSwitchesToAnOpenStageAndSaves()
		{
			// Stage 2 holds 2 floors, but the player is set back on stage 1, so switching must
			// restore those floors.
			StartReturning(() => { At(2, 2); GameManager.stage = 1; });
			Play("tap UIButtonForStageMenu");
			Assert.Equal(GameManager.PlayType.UI, GameManager.Instance.currentPlayType);
			Assert.Contains("text mapText[1]: Stage2 / Desert\n", Show());
			Play("tap UIButtonForChangeStage2", "wait 2");
			Assert.Equal(2, GameManager.stage);
			// Switching brings back the floor count saved for stage 2.
			Assert.Equal(2, GameManager.currentFloor);
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
			Assert.Contains("text stageText: Desert\n", Show());
			Play("tap UIButtonForStageMenu", "tap UIButtonForCloseStage");
			Assert.Equal(GameManager.PlayType.UI, GameManager.Instance.currentPlayType);
			// Closing the map goes through UI and returns home only after about a second.
			Play("wait 1.1");
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
			Restart();
			Assert.Equal(2, GameManager.stage);
		}

		[Fact]
		public void J25_StageResetTakesTheHouseAndTheStatsBack()
		{
			StartReturning(() =>
			{
				At(2, 3);
				Info(0).power = 4;
				CharacterManager.Instance.changeSpeed = 5f;
				CharacterManager.Instance.moveSpeed = 33;
			});
			Play("tap UIButtonForStageReset");
			// The reset clears the current house and returns power to 1, swap speed to 4 and move
			// speed to 30, the same values found in MenuButtonsDoNothingOnTheHomeScreen.
			Assert.Equal(0, GameManager.currentFloor);
			Assert.Equal(1, Info(0).power);
			Assert.Equal(4f, CharacterManager.Instance.changeSpeed);
			Assert.Equal(30, CharacterManager.Instance.moveSpeed);
			Assert.Contains("text floorText: 1\n", Show());
			Restart();
			Assert.Equal(0, GameManager.stageFloors[1]);
			// Stage 2's floors are saved as 0, but the earlier stage stays cleared.
			Assert.True(GameManager.unlockedStages[0]);
		}

		[Fact]
		public void J26_TheStagesItemShowsItsInfoAndHidesItAgain()
		{
			StartReturning(() => At(2, 0));
			// On stage 2 the asserts find itemTransform[1] tappable and itemTransform[0] absent.
			Assert.Null(Session.Find("itemTransform[0]"));
			Play("tap itemTransform[1]");
			Assert.True(IngameUIManager.Instance.isItemInfoOpen);
			Assert.Equal(1, IngameUIManager.Instance.itemInfoNum);
			Assert.Equal(GameManager.PlayType.UI, GameManager.Instance.currentPlayType);
			// A second tap on the same item closes its info and returns home.
			Play("tap itemTransform[1]");
			Assert.False(IngameUIManager.Instance.isItemInfoOpen);
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
		}

		[Fact]
		public void J27_CollectionBookListsTheItemsAndOpensOneInfoAtATime()
		{
			StartReturning(() => At(3, 0));
			CollectionUI book = IngameUIManager.Instance.collectionUI;
			Play("tap UIButtonForOpenBook");
			Assert.Equal(GameManager.PlayType.UI, GameManager.Instance.currentPlayType);
			string screen = Show();
			// At(3, 0) flags two stages, so the book shows 2 of 11. The items for flagged stages
			// are white and the rest are gray.
			Assert.Contains("text textCollected: Collected 2/11\n", screen);
			Assert.Contains("text textItem[1]: Genie Hand\n", screen);
			Assert.Equal(Color.white, book.textItem[1].color);
			Assert.Equal(Color.gray, book.textItem[2].color);
			// After both taps the asserts find item 1 selected and its info open. A further tap on
			// Info2 closes it and sets selectitem to -1.
			Play("tap UIButtonForCollectionInfo1", "tap UIButtonForCollectionInfo2");
			Assert.Equal(1, book.selectitem);
			Assert.True(book.isItemInfoOpen);
			Play("tap UIButtonForCollectionInfo2");
			Assert.Equal(-1, book.selectitem);
			Assert.False(book.isItemInfoOpen);
			Play("tap UIButtonForCloseBook");
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
		}

		// ------------------------------------------------------------ rules and branches

		[Theory]
		[InlineData(1, 5, 28)]
		[InlineData(4, 160, 279)]
		[InlineData(9, 1215, 1581)]
		public void UpgradePriceIsFiveTimesLevelToThePowerTwoAndAHalf(int level, int price, int nextPrice)
		{
			// The gold covers the first purchase but is one short of the second. For level 1, 32
			// gold pays 5, and the 27 left cannot pay 28.
			StartReturning(() => { GameManager.gold = price + nextPrice - 1; Info(0).stamina = level; });
			Play("tap UIButtonForUpgrade", "tap UIButtonForUpgradeOptionStamina1", "tap UIButtonForUpgradeOptionStamina1");
			Assert.Equal(level + 1, Info(0).stamina);
			// Only one level is gained, and the unpaid tap leaves nextPrice - 1 gold.
			Assert.Equal(nextPrice - 1, GameManager.gold);
		}

		[Theory]
		[InlineData(1, 0, 10)]
		[InlineData(1, 4, 1250)]
		[InlineData(3, 2, 7290)]
		[InlineData(6, 9, 2160000)]
		public void FloorPriceGrowsWithTheCubesOfStageAndFloor(int stage, int floor, int price)
		{
			// The gold is one short of the floor. Stage 3, floor 2 costs 10 × 27 × 27 = 7290, so
			// it holds 7289.
			StartReturning(() => { GameManager.gold = price - 1; At(stage, floor); });
			Play("tap UIButtonForBuildHouse");
			// The menu shows the price through ChangeCoin, so large prices are compared in the
			// game's own format.
			Assert.Contains("text priceText: " + GameManager.ChangeCoin(price) + "\n", Show());
			Play("tap UIButtonForBuildFloor");
			Assert.Equal(floor, GameManager.currentFloor);
			Assert.Equal(price - 1, GameManager.gold);
			// The refused purchase leaves the floor, the gold and the open menu as they were.
			Assert.Equal(GameManager.PlayType.UI, GameManager.Instance.currentPlayType);
		}

		[Fact]
		public void CompleteHouseOpensNoHouseMenu()
		{
			// At's rule counts 5 floors on stage 2 as complete, so the house button opens nothing
			// and the floor tap does nothing.
			StartReturning(() => { GameManager.gold = int.MaxValue; At(2, 5); });
			Play("tap UIButtonForBuildHouse", "tap UIButtonForBuildFloor");
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
			Assert.Equal(5, GameManager.currentFloor);
		}

		[Fact]
		public void MenuButtonsDoNothingOnTheHomeScreen()
		{
			StartReturning(() => { GameManager.gold = 1000; GameManager.crystal = 100; });
			// These are all buttons of menus that are not open. The last wait gives any delayed
			// effect time to appear.
			Play("tap UIButtonForUpgradeOptionPower1", "tap UIButtonForUpgradeChangeSpeed", "tap UIButtonForUpgradeMoveSpeed",
				"tap UIButtonForBuildFloor", "tap UIButtonForEnterStage", "tap UIButtonForChangeStage1", "tap UIButtonForCloseBook", "wait 2");
			Assert.Equal(1, Info(0).power);
			Assert.Equal(4f, CharacterManager.Instance.changeSpeed);
			Assert.Equal(30, CharacterManager.Instance.moveSpeed);
			Assert.Equal(0, GameManager.currentFloor);
			Assert.Equal(1, GameManager.stage);
			Assert.Equal(1000, GameManager.gold);
			Assert.Equal(100, GameManager.crystal);
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
		}

		[Fact]
		public void QuickUpgradeIsMaskedWhileNothingIsAffordable()
		{
			// Four gold is below the lowest price of 5, so the quick button is masked.
			StartReturning(() => GameManager.gold = 4);
			Assert.True(IngameUIManager.Instance.isQuickDisabled);
			Play("tap UIButtonForQuickUpgrade");
			// Each character's power and stamina stay at 1 each.
			for (int i = 0; i < 3; i++) Assert.Equal(2, Info(i).power + Info(i).stamina);
			Assert.Equal(4, GameManager.gold);
		}

		[Theory]
		[InlineData(3, "Finish the house of the stage before to open it. / Reward: Super Boots")]
		[InlineData(10, "Finish the house of the stage before to open it.")]
		public void LockedStageOnTheMapTellsWhatOpensItAndItsReward(int stage, string dialog)
		{
			StartReturning(() => At(2, 0));
			// Tapping a locked stage leaves the current stage at 2 and shows a dialog instead. The
			// "wait 3" that follows checks the dialog has gone again.
			Play("tap UIButtonForStageMenu", "tap UIButtonForChangeStage" + stage, "wait 1");
			Assert.Equal(2, GameManager.stage);
			Assert.True(IngameUIManager.Instance.mapDialogObject.activeSelf);
			Assert.Contains("text mapDialogText: " + dialog + "\n", Show());
			Play("wait 3");
			Assert.False(IngameUIManager.Instance.mapDialogObject.activeSelf);
		}

		[Fact]
		public void WalkThroughKeepsTheItemInfoAndTheStageMapShut()
		{
			// No StartReturning, so this is a new player in the walk-through, where the item and
			// the map buttons open nothing.
			Play("wait 3", "tap UIButtonForGameStart", "wait 3", "tap itemTransform[0]", "tap UIButtonForStageMenu");
			Assert.False(IngameUIManager.Instance.isItemInfoOpen);
			Assert.False(IngameUIManager.Instance.isStageMenu);
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
		}
	}
}
