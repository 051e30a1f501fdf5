/*
 * Drives the game through text commands such as tap, wait, quit and show from a returning player's
 * home. It checks the shop's gold exchange, store purchases and restore, offer-wall rewards, the
 * saving-coin box with its double offer, and pets. Each test calls StartReturning, sometimes with
 * an action that seeds GameManager's static fields, then plays commands and asserts on that static
 * state, the singletons' UI flags and the lines that show prints. Restart and RestartAfter end the
 * session and start a new one, so assertions after them check what was saved. Test hooks such as
 * MarkPaidForTest, AwardForTest and ReadyForTest set the store, offer-wall and ad outcomes between
 * calls.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	/// <summary>Shop, purchases, offer wall, the saving-coin box and pets (jobs J28-J37), from a returning player at home.</summary>
	public class ShopTests : GameTest
	{
		/// <summary>
		/// Each read fetches Instance again, so after Restart these properties reach whatever
		/// instances are current.
		/// </summary>
		static GameManager Manager { get { return GameManager.Instance; } }
		static IngameUIManager UI { get { return IngameUIManager.Instance; } }

		/// <summary>The lines that `show` prints.</summary>
		string[] Screen()
		{
			// Splitting into lines lets Assert.Contains match a whole printed line, such as "text
			// coinText: 200,010", rather than any substring.
			return Game.Run("show").Split('\n');
		}

		/// <summary>
		/// J34 reads the notifications the game has scheduled through this singleton.
		/// </summary>
		static AndroidNotificationManager Notifications
		{
			get { return SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance; }
		}

		// ------------------------------------------------------------------ the jobs

		[Theory]
		[InlineData("UIButtonForOpenShop", "")]
		[InlineData("UIButtonForOpenShopInMenu", "tap UIButtonForBuildHouse")]
		public void J28_ShopOpensFromHomeOrTheHouseMenuAndClosesToHome(string openButton, string before)
		{
			StartReturning();
			// For the home button, before is empty; the in-menu shop button is only tapped after
			// UIButtonForBuildHouse has opened the house menu.
			Play(before, "tap " + openButton);
			Assert.True(UI.isShop);
			Assert.Equal(GameManager.PlayType.UI, Manager.currentPlayType);
			Assert.Contains("text exchangeCrystal: 100,000", Screen());

			Play("tap UIButtonForCloseShop");
			Assert.False(UI.isShop);
			Assert.Equal(GameManager.PlayType.Home, Manager.currentPlayType);
		}

		[Fact]
		public void J29_HundredCrystalsBuyGoldAndTheTradeIsSaved()
		{
			// Worked example: 250 crystals pay for two trades of 100 each and leave 50, and each
			// trade adds 100,000 gold, so gold goes from 10 to 200,010.
			StartReturning(() => { GameManager.crystal = 250; GameManager.gold = 10; });
			string printed = Printed("tap UIButtonForOpenShop", "tap UIButtonForBuyGold", "tap UIButtonForBuyGold");
			Assert.Equal(50, GameManager.crystal);
			Assert.Equal(200010, GameManager.gold);
			Assert.Contains("[analytics] event IAP/coinExchange", printed);
			string[] screen = Screen();
			Assert.Contains("text coinText: 200,010", screen);
			Assert.Contains("text crystalText: 50", screen);

			// Short of 100 crystals the trade is refused.
			Play("tap UIButtonForBuyGold");
			// With 50 crystals left, the third tap changes neither balance.
			Assert.Equal(50, GameManager.crystal);
			Assert.Equal(200010, GameManager.gold);

			// The same values after Restart show that both trades were saved.
			Restart();
			Assert.Equal(50, GameManager.crystal);
			Assert.Equal(200010, GameManager.gold);
		}

		[Fact]
		public void J30_CrystalPackPurchaseFailsUnpaidAndGrantsCrystalsOnceThePlayerHasPaid()
		{
			StartReturning(() => GameManager.crystal = 7);
			string printed = Printed("tap UIButtonForOpenShop", "tap UIButtonForPurchaseWindow", "tap UIButtonForPurchase1");
			// Until the product is marked paid, the purchase ends in a failure dialog and grants
			// nothing.
			Assert.Contains("[dialog] Product Purchase Failed: 6 Payment not completed", printed);
			Assert.Equal(7, GameManager.crystal);
			Assert.False(Manager.isAdRemoved);

			// Marking crystal800 as paid lets UIButtonForPurchase1 succeed; it adds 250 crystals
			// (7 to 257) and also removes ads and hides the banner.
			AndroidInAppPurchaseManager.MarkPaidForTest("crystal800");
			printed = Printed("tap UIButtonForPurchase1");
			Assert.DoesNotContain("[dialog]", printed);
			Assert.Contains("[analytics] transaction crystalPurchase1_99 1.99", printed);
			Assert.Equal(7 + 250, GameManager.crystal);
			Assert.True(Manager.isAdRemoved);
			Assert.False(Manager.bannerView.gameObject.activeSelf);

			// Each pack goes to the analytics at its own price.
			AndroidInAppPurchaseManager.MarkPaidForTest("crystal300");
			Assert.Contains("[analytics] transaction crystalPurchase0_99 0.99", Printed("tap UIButtonForPurchase0"));

			Restart();
			// 357 is 257 plus the 100 crystals from the crystal300 pack bought on
			// UIButtonForPurchase0, so both grants were saved.
			Assert.Equal(357, GameManager.crystal);
			Assert.True(Manager.isAdRemoved);
			Assert.False(Manager.bannerView.gameObject.activeSelf);
		}

		[Fact]
		public void J31_DoubleCoinFailsUnpaidAndOncePaidDoublesEveryBankedCoin()
		{
			StartReturning();
			string printed = Printed("tap UIButtonForOpenShop", "tap UIButtonForDoubleCoin");
			Assert.Contains("[dialog] Product Purchase Failed: 6 Payment not completed", printed);
			Assert.False(Manager.isDoubleCoin);

			AndroidInAppPurchaseManager.MarkPaidForTest("doublecoin");
			printed = Printed("tap UIButtonForDoubleCoin");
			Assert.Contains("[analytics] event IAP/coindouble", printed);
			Assert.True(Manager.isDoubleCoin);
			Assert.True(Manager.isAdRemoved);
			Assert.True(UIButtonForDoubleCoin.Instance.mask.activeSelf);
			Assert.True(UI.doubleObject.activeSelf);
			Assert.False(Manager.bannerView.gameObject.activeSelf);
			// Owned: another press buys nothing.
			Assert.Equal("", Printed("tap UIButtonForDoubleCoin"));

			// A coin touched in the shaft banks twice its face value.
			Play("tap UIButtonForCloseShop", "tap UIButtonForStartDig", "wait 8");
			Assert.Contains("pick up: coin1", Game.Run("show"));
			// The coins active before the tap are captured so that the ones that turn Inactive
			// afterwards can be summed as the picked coins. For example, 30 in face value must
			// raise gold by 60.
			CoinObject[] lying = Coins();
			int gold = GameManager.gold;
			Play("tap coin1", "wait 1");
			int picked = lying.Where(c => c.currentState == ObjectBase.ObjectState.Inactive).Sum(c => c.faceValue);
			Assert.True(picked > 0);
			Assert.Equal(gold + 2 * picked, GameManager.gold);

			Restart();
			// Both the doubling flag and the enabled button come back after a restart.
			Assert.True(Manager.isDoubleCoin);
			Assert.True(UIButtonForDoubleCoin.Instance.isEnabled);
		}

		static CoinObject[] Coins()
		{
			// FindObjectsOfType returns plain Objects, so Cast is needed before filtering down to
			// the coins still Active.
			return UnityEngine.Object.FindObjectsOfType(typeof(CoinObject)).Cast<CoinObject>()
				.Where(c => c.currentState == ObjectBase.ObjectState.Active).ToArray();
		}

		[Fact]
		public void J32_RestoreFindsNothingUnpaidAndReGrantsAPaidDoubleCoin()
		{
			StartReturning();
			string printed = Printed("tap UIButtonForOpenShop", "tap UIButtonForRestoreButton");
			// The dialog is built from the same I18NTexts ids the game uses, so the check does not
			// depend on the language; a restore with nothing paid gives text 612.
			Assert.Contains("[dialog] " + I18NTexts.Get(607) + ": " + I18NTexts.Get(612), printed);
			Assert.False(Manager.isDoubleCoin);

			AndroidInAppPurchaseManager.MarkPaidForTest("doublecoin");
			printed = Printed("tap UIButtonForRestoreButton");
			// Once doublecoin is marked paid, restore shows text 608 and grants doubling and ad
			// removal without a purchase tap.
			Assert.Contains("[dialog] " + I18NTexts.Get(607) + ": " + I18NTexts.Get(608), printed);
			Assert.True(Manager.isDoubleCoin);
			Assert.True(Manager.isAdRemoved);
			Assert.True(UIButtonForDoubleCoin.Instance.isEnabled);
		}

		[Theory]
		[InlineData("coins", 500, 0)]
		[InlineData("crystals", 0, 5)]
		public void J33_OfferWallShowsAndPaysOnlyWhatTapjoyReportsEarned(string currency, int gold, int crystals)
		{
			StartReturning(() => { GameManager.gold = 10; GameManager.crystal = 1; });
			string printed = Printed("tap UIButtonForOpenShop", "tap UIButtonForFreeCoins", "wait 5");
			Assert.Contains("[offerwall] offerwall", printed);
			// Opening the wall alone pays nothing; only a reported award changes the balances.
			Assert.Equal(10, GameManager.gold);
			Assert.Equal(1, GameManager.crystal);

			// Only one of gold and crystals is non-zero in each row, so their sum is the amount
			// awarded in the named currency: 500 coins or 5 crystals.
			Tapjoy.TJCurrency.AwardForTest(currency, gold + crystals);
			// The shop is already closed right after the award, before any wait.
			Assert.False(UI.isShop);
			Play("wait 2");
			// After two seconds the thanks text is on screen, and after two more the amount has
			// been credited and play is back at Home.
			Assert.Contains("text thanksAdsText: " + I18NTexts.Get(637), Screen());
			Play("wait 2");
			Assert.Equal(10 + gold, GameManager.gold);
			Assert.Equal(1 + crystals, GameManager.crystal);
			Assert.Equal(GameManager.PlayType.Home, Manager.currentPlayType);

			Restart();
			Assert.Equal(10 + gold, GameManager.gold);
			Assert.Equal(1 + crystals, GameManager.crystal);
		}

		[Theory]
		[InlineData("UIButtonForPet")]
		[InlineData("UIButtonForOpenBook")]
		public void OfferWallReward_ClosesThePetMenuOrTheBookOpenUnderIt(string openButton)
		{
			StartReturning();
			Play("tap " + openButton);
			Tapjoy.TJCurrency.AwardForTest("coins", 500);
			Play("wait 4");
			UnityEngine.GameObject menu = openButton == "UIButtonForPet" ? UI.petUI : UI.bookUI;
			// The reward closes whichever page is open by playing its CloseShop animation, the
			// same animation for both the pet menu and the book.
			Assert.Equal("CloseShop", menu.animation.lastPlayed);
			Assert.Equal(GameManager.PlayType.Home, Manager.currentPlayType);
		}

		/// <summary>Stage 1 with a floor and a row bonus of 9 fills the box by 10 coins a second up to its limit of 100.</summary>
		void StartWithFillingBox(Action more = null)
		{
			StartReturning(() =>
			{
				GameManager.gold = 10;
				GameManager.stageFloors[0] = 1;
				GameManager.stageBonusTime[0] = 9;
				// more runs after the defaults, so callers can add seeds such as savingCoin = 95.
				if (more != null) more();
			});
		}

		/// <summary>Quits, stays away that long and starts again; returns the seconds from the quit to the start.</summary>
		double RestartAfter(double seconds)
		{
			// The stopwatch starts before quit, so the measured time includes the time to quit and
			// start and is at least the sleep.
			Stopwatch away = Stopwatch.StartNew();
			Play("quit");
			Thread.Sleep(TimeSpan.FromSeconds(seconds));
			Game.Start();
			return away.Elapsed.TotalSeconds;
		}

		[Fact]
		public void J34_SavingBoxFillsToItsLimitAndIsBankedThenOffersTheDouble()
		{
			StartWithFillingBox();
			int saved = GameManager.savingCoin;
			Play("wait 2");
			// Two seconds at 10 coins a second is 20; the range allows for timing.
			Assert.InRange(GameManager.savingCoin - saved, 19, 21);
			// Not full yet: the collect button does nothing.
			Play("tap BonusCoinStore", "tap UIButtonForCoinCollection");
			Assert.Equal(10, GameManager.gold);
			Assert.True(UI.isSavingPage);
			// Ten more seconds is enough to reach the limit of 100 and stop there.
			Play("wait 10");
			Assert.Equal(100, GameManager.savingCoin);

			Play("tap UIButtonForCoinCollection");
			// Collecting banks all 100 coins (10 to 110) and counts one collection. The box
			// restarts near 0, and it may already have refilled by 1.
			Assert.Equal(110, GameManager.gold);
			Assert.Equal(1, GameManager.collectTotalCount);
			Assert.InRange(GameManager.savingCoin, 0, 1);
			Assert.False(UI.isSavingPage);
			Assert.True(UI.isDoubleCoinUI);
			// The double page offers twice the coins banked.
			Assert.Contains("text coinText: 200", Screen());
			Assert.Single(Notifications.Scheduled);
			Assert.InRange(Notifications.Scheduled[0].Delay, 9, 10);

			Play("tap UIButtonForCloseDoubleCoin");
			Assert.False(UI.isDoubleCoinUI);
			Assert.Equal(GameManager.PlayType.Home, Manager.currentPlayType);
			Restart();
			Assert.Equal(110, GameManager.gold);

			// Closed, the box goes on filling at its rate.
			int box = GameManager.savingCoin;
			double away = RestartAfter(1.5);
			// The lower bound is 10 coins a second times the 1.5-second sleep. The upper bound
			// uses the measured time, so 1.8 seconds away allows up to 19.
			Assert.InRange(GameManager.savingCoin - box, 15, (int)(10 * away) + 1);
		}

		[Fact]
		public void SavingBox_FillsWhileClosedNoFurtherThanItsLimit()
		{
			// From 95, half a second at 10 coins a second adds about 5, and the extra start time
			// could add more; the result must still be exactly the limit of 100.
			StartWithFillingBox(() => GameManager.savingCoin = 95);
			RestartAfter(0.5);
			Assert.Equal(100, GameManager.savingCoin);
		}

		[Fact]
		public void J35_DoubleOfferPlaysTheRewardedVideoAndClosesThePage()
		{
			StartWithFillingBox();
			// Eleven seconds fills the box to 100, and collecting it takes gold from 10 to 110.
			Play("wait 11", "tap BonusCoinStore", "tap UIButtonForCoinCollection");
			Assert.Equal(110, GameManager.gold);
			string printed = Printed("tap UIButtonForCoinCollectionDouble");
			Assert.Contains("[ad] bonusCoin", printed);
			Assert.Contains("[analytics] event Advertisement/WatchGameEndAd", printed);
			// The video pays the collected 100 again: double in all.
			Assert.Equal(210, GameManager.gold);
			Assert.Equal(2, GameManager.collectTotalCount);
			Assert.False(UI.isDoubleCoinUI);
			Assert.Equal(GameManager.PlayType.Home, Manager.currentPlayType);
		}

		[Fact]
		public void DoubleOffer_WithNoAdReadyClosesThePageAndKeepsTheSinglePayout()
		{
			StartWithFillingBox();
			Play("wait 11", "tap BonusCoinStore", "tap UIButtonForCoinCollection");
			// With no ad ready, the double tap only closes the page; gold stays at the single
			// payout of 110 and one collection.
			UnityEngine.Advertisements.Advertisement.ReadyForTest = false;
			Play("tap UIButtonForCoinCollectionDouble");
			Assert.Equal(110, GameManager.gold);
			Assert.Equal(1, GameManager.collectTotalCount);
			Assert.False(UI.isDoubleCoinUI);
			Assert.Equal(GameManager.PlayType.Home, Manager.currentPlayType);
		}

		[Fact]
		public void J36_CrystalsUpgradeTheSavingBoxToAHigherLimit()
		{
			StartReturning(() => GameManager.crystal = 10);
			Play("tap BonusCoinStore", "tap UIButtonForSaveCoinUpgrade");
			// The first upgrade costs one crystal, and at level 1 the limit is 200.
			Assert.Equal(9, GameManager.crystal);
			Assert.Equal(1, GameManager.saveCoinLevel);
			Assert.Equal(200d, GameManager.saveCoinLimit);
			Restart();
			Assert.Equal(9, GameManager.crystal);
			Assert.Equal(1, GameManager.saveCoinLevel);
		}

		[Fact]
		public void J37_PetIsBoughtUsedPutAwayAndComesBackAfterARestart()
		{
			StartReturning(() => GameManager.crystal = 120);
			PetManager pets = PetManager.Instance;
			Play("tap UIButtonForPet");
			Assert.True(UI.isPet);
			Assert.Contains("text priceText: 100", Screen());

			Play("tap UIButtonForPetPopup1");
			// Pet 1 costs 100 of the 120 crystals; buying it also selects it.
			Assert.Equal(20, GameManager.crystal);
			Assert.True(pets.hasPet[1]);
			Assert.Equal(1, pets.idxCurrentPet);
			Assert.True(pets.btnPet[1].selectedBtn.activeSelf);
			Play("tap UIButtonForPetPopup1");
			// A second tap on the selected pet puts it away, leaving no pet selected (-1) and
			// showing the use button.
			Assert.Equal(-1, pets.idxCurrentPet);
			Assert.True(pets.btnPet[1].useBtn.activeSelf);
			Play("tap UIButtonForPetPopup1", "tap UIButtonForClosePetMenu");
			// A third tap selects the pet again at no cost, so 20 crystals remain.
			Assert.Equal(20, GameManager.crystal);
			Assert.Equal(GameManager.PlayType.Home, Manager.currentPlayType);
			Assert.Same(pets.pets[1], CharacterManager.Instance.pet);
			Assert.True(pets.pets[1].gameObject.activeSelf);

			Restart();
			// After a restart, the pet state is checked only once the game-start tap and waits
			// have run.
			Play("wait 3", "tap UIButtonForGameStart", "wait 3");
			// PetManager is fetched again because the restart may have made a new instance.
			pets = PetManager.Instance;
			Assert.Equal(new[] { false, true, false }, pets.hasPet);
			Assert.Equal(1, pets.idxCurrentPet);
			Assert.Same(pets.pets[1], CharacterManager.Instance.pet);
			Assert.True(pets.btnPet[1].selectedBtn.activeSelf);
		}

		[Theory]
		[InlineData(0, 1)] // the broom banks the coins it passes
		[InlineData(1, 9)] // the archer shoots hurdles down, common on stage 9
		public void J37_InADigWithNoTouchesThePetDoesItsWork(int pet, int stage)
		{
			StartReturning(() =>
			{
				GameManager.crystal = 100;
				GameManager.stage = stage;
				// This unlocks the stages before the chosen one: none for stage 1, and indexes 0
				// to 7 for stage 9.
				for (int i = 0; i < stage - 1; i++) GameManager.unlockedStages[i] = true;
				CharacterManager.Instance.moveSpeed = 100;
				foreach (CharacterObject c in CharacterManager.Instance.characters) c.info.stamina = c.info.power = c.info.speed = 50;
			});
			Play("tap UIButtonForPet", "tap UIButtonForPetPopup" + pet, "tap UIButtonForClosePetMenu", "tap UIButtonForStartDig");
			// No taps are made during the dig. The broom case passes once any gold is banked and
			// the archer case once a monster is broken, within the limit of 60.
			WaitUntil(() => pet == 0 ? GameManager.gold > 0 : GameManager.breakMonster > 0, 60);
		}

		// ------------------------------------------------------------------ the rules they rest on

		[Theory]
		[InlineData(1, "200,000")]
		[InlineData(2, "364,500")]
		[InlineData(4, "10,312,500")]
		public void ExchangeRateRisesWithTheStagesCleared(int cleared, string rate)
		{
			StartReturning(() =>
			{
				GameManager.crystal = 100;
				for (int i = 0; i < cleared; i++) GameManager.unlockedStages[i] = true;
			});
			Play("tap UIButtonForOpenShop");
			Assert.Contains("text exchangeCrystal: " + rate, Screen());
			Play("tap UIButtonForBuyGold");
			// The single trade spends all 100 crystals and must add exactly the shown rate, with
			// commas removed, to gold.
			Assert.Equal(int.Parse(rate.Replace(",", "")), GameManager.gold);
			Assert.Equal(0, GameManager.crystal);
		}

		[Fact]
		public void ShopAndBoxButtonsActOnlyOnTheirOwnScreen()
		{
			StartWithFillingBox(() => { GameManager.crystal = 500; });
			// The twelve-second wait fills the box, so the collect tap would pay out if it worked
			// on the home screen.
			Play("wait 12");
			string printed = Printed("tap UIButtonForBuyGold", "tap UIButtonForPurchase0", "tap UIButtonForRestoreButton",
				"tap UIButtonForCoinCollection", "tap UIButtonForSaveCoinUpgrade", "tap UIButtonForPetPopup0",
				"tap UIButtonForCloseShop", "tap UIButtonForOpenShopInMenu", "tap UIButtonForPetInMenu");
			// From home, buttons that belong to other pages print nothing and change no balance,
			// level, pet or page flag; the in-menu buttons also do nothing without the house menu
			// open.
			Assert.Equal("", printed);
			Assert.Equal(500, GameManager.crystal);
			Assert.Equal(10, GameManager.gold);
			Assert.Equal(0, GameManager.saveCoinLevel);
			Assert.False(PetManager.Instance.hasPet[0]);
			Assert.False(UI.isShop || UI.isPet || UI.isSavingPage);
			Assert.Equal(GameManager.PlayType.Home, Manager.currentPlayType);

			// While a page is open the home buttons do not open another one.
			Play("tap UIButtonForOpenShop", "tap BonusCoinStore", "tap UIButtonForPet");
			Assert.True(UI.isShop);
			Assert.False(UI.isSavingPage || UI.isPet);
		}

		[Fact]
		public void WalkThroughLocksTheShopPetsAndBox()
		{
			// Without StartReturning the game starts fresh, and after the game-start tap the
			// walk-through is playing.
			Play("wait 3", "tap UIButtonForGameStart", "wait 3");
			Assert.True(Tutorial.Instance.isPlay);
			Play("tap UIButtonForOpenShop", "tap UIButtonForPet", "tap BonusCoinStore");
			// While it plays, the shop, pet and box buttons open nothing and play stays at Home.
			Assert.False(UI.isShop || UI.isPet || UI.isSavingPage);
			Assert.Equal(GameManager.PlayType.Home, Manager.currentPlayType);
		}

		[Fact]
		public void SavingBoxFillsOnlyForStagesWithFloorsAndStopsAtItsLimit()
		{
			StartReturning(() =>
			{
				GameManager.unlockedStages[0] = true;
				GameManager.stageFloors[1] = 2;
				// Level 1 sets the box's limit to 200.
				GameManager.saveCoinLevel = 1;
			});
			// Stage 1 has no floor; stage 2 adds 2 coins a second.
			int saved = GameManager.savingCoin;
			Play("wait 10");
			// Ten seconds at 2 coins a second is 20, with the range allowing for timing.
			Assert.InRange(GameManager.savingCoin - saved, 19, 21);
			Play("wait 100");
			// A hundred more seconds would add 200, but the box stops at its limit of 200.
			Assert.Equal(200, GameManager.savingCoin);
		}

		[Theory]
		[InlineData(9, 1, 9, 1)]
		[InlineData(9, 2, 10, 0)]
		[InlineData(70, 100, 70, 100)]
		public void SavingBoxUpgradeCostsOneMoreCrystalEveryNineLevelsUpToSeventy(int level, int crystals, int levelAfter, int crystalsAfter)
		{
			StartReturning(() => { GameManager.saveCoinLevel = level; GameManager.crystal = crystals; });
			Play("tap BonusCoinStore", "tap UIButtonForSaveCoinUpgrade");
			Assert.Equal(levelAfter, GameManager.saveCoinLevel);
			Assert.Equal(crystalsAfter, GameManager.crystal);
		}

		[Fact]
		public void PetsCostFiftyHundredThreeHundredCrystalsAndOnlyOneIsUsed()
		{
			StartReturning(() => GameManager.crystal = 340);
			PetManager pets = PetManager.Instance;
			Play("tap UIButtonForPet", "tap UIButtonForPetPopup0", "tap UIButtonForPetPopup2", "tap UIButtonForPetPopup1");
			// Pet 0 costs 50 (340 to 290). Pet 2 costs 300, so with 290 that tap buys nothing. Pet
			// 1 costs 100, leaving 190.
			Assert.Equal(340 - 50 - 100, GameManager.crystal);
			Assert.Equal(new[] { true, true, false }, pets.hasPet);
			// Only the last pet bought is in use; the other owned pet shows its use button, and
			// the unbought one shows purchase.
			Assert.Equal(1, pets.idxCurrentPet);
			Assert.True(pets.btnPet[0].useBtn.activeSelf);
			Assert.True(pets.btnPet[2].purchaseBtn.activeSelf);
			Play("tap UIButtonForPetPopup0");
			// Tapping an owned pet that is not in use switches to it, and the previous pet shows
			// its use button again.
			Assert.Equal(0, pets.idxCurrentPet);
			Assert.True(pets.btnPet[1].useBtn.activeSelf);
		}
	}
}
