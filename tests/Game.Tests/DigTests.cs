/*
 * Plays the dig day through the command-driven Session and checks the results. Each test starts a
 * returning player through StartReturning, often by way of StartWithTeam, which sets the team's
 * stats, the stage and the unlocked flags before the game saves and restarts. The test then sends
 * "tap" and "wait" commands and reads state back from the manager singletons and from the text
 * that "show" prints. Names taken from the "pick up:" and "touch:" lines of that text are tapped
 * in turn, and WaitUntil polls in quarter-second steps up to a timeout. Restart is used to check
 * that totals survive a quit.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The dig day (jobs J5-J14), played by a returning player from Home.</summary>
	public class DigTests : GameTest
	{
		/// <summary>
		/// These properties read the singletons afresh on each use rather than caching them, so a
		/// value read after Restart comes from whatever Instance is current then.
		/// </summary>
		static CharacterManager Team { get { return CharacterManager.Instance; } }
		/// <summary>
		/// This is whichever character is at index 0 when read. A test that must follow one
		/// character over time (J10, J12's fever) keeps it in a local.
		/// </summary>
		static CharacterObject FrontDigger { get { return Team.characters[0]; } }
		/// <summary>
		/// The list indexer throws when the list is empty, as it is once the day has ended, so this
		/// is read only while a dig is running.
		/// </summary>
		static BlockObject Front { get { return BlockManager.Instance.currentBlockList[0]; } }
		static GameManager.PlayType PlayType { get { return GameManager.Instance.currentPlayType; } }

		/// <summary>A returning player whose three quick diggers have these stats, on stage (the stage before it cleared), with items.</summary>
		void StartWithTeam(float stamina, float power, int stage = 1, params int[] items)
		{
			// The setup runs inside StartReturning, before SaveData and Restart, so these values
			// reach the game only by way of its own save.
			StartReturning(() =>
			{
				Team.moveSpeed = 100;
				GameManager.stage = stage;
				// The index is zero-based for the stage before: stage 9 sets unlockedStages[7],
				// stage 10 sets [8], and stage 1 sets none.
				if (stage > 1) GameManager.unlockedStages[stage - 2] = true;
				// Items use the same array, by zero-based index. Passing 8 sets the flag the tests
				// call the Merlion, which stage 10 sets as well.
				foreach (int item in items) GameManager.unlockedStages[item] = true;
				// Every character gets the same stats, so the numbers hold whichever of them is in
				// front.
				foreach (CharacterObject c in Team.characters)
				{
					c.info.stamina = stamina;
					c.info.power = power;
					c.info.speed = 50;
				}
			});
		}

		/// <summary>The dig day started, then ended by the give-up button.</summary>
		void DigAndGiveUp()
		{
			// The three taps go in one Play with no wait between them, so the dig is given up at
			// once. EndOfDay then waits for Home or the ad prompt.
			Play("tap UIButtonForStartDig", "tap UIButtonForPause", "tap UIButtonForScreenGiveup");
			EndOfDay();
		}

		/// <summary>The line of show that starts so.</summary>
		string Show(string line)
		{
			// Runs "show" afresh on each call. First throws when no line starts with the prefix,
			// which fails the test.
			return Game.Run("show").Split('\n').First(l => l.StartsWith(line));
		}

		/// <summary>The names show lists on that line.</summary>
		string[] Listed(string line)
		{
			// For example, "pick up: coin3, coin7" loses its prefix, leaving " coin3, coin7",
			// which splits to ["coin3", "coin7"]. A bare "pick up:" gives an empty array, which
			// Assert.Empty expects.
			return Show(line).Substring(line.Length).Split(new[] { ", ", " " }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// This is the whole line, prefix included. Matches and DoesNotContain therefore look for a
		/// pattern anywhere in it, not for one listed name.
		/// </summary>
		string PickUp { get { return Show("pick up:"); } }

		static BonusObject ActiveBox(Func<BonusObject, bool> which)
		{
			// Gives the first box that is Active and passes which, or null when there is none. J9
			// waits on that null.
			return BonusManager.Instance.bonusObjects.FirstOrDefault(b => b.currentState == ObjectBase.ObjectState.Active && which(b));
		}

		// ------------------------------------------------------------------ the jobs

		[Fact]
		public void J5_GoDigLaysTheShaftAndSendsTheTeamDown()
		{
			StartReturning();
			// The banner shows at home and is gone once the dig has begun.
			Assert.Equal(1, BannerView.Showing);
			Play("tap UIButtonForStartDig");

			Assert.Equal(GameManager.PlayType.Dig, PlayType);
			Assert.Equal(1, GameManager.playCount);
			Assert.Equal(67, BlockManager.Instance.currentBlockList.Count); // ten rows of 7, less the 3 the team stands on
			Assert.Equal(0, BannerView.Showing);
			Assert.Contains(GoogleAnalyticsV4.Events, e => e.Action == "startGame");
			Assert.True(Team.UIFeverRight.activeSelf);
			Assert.False(Team.UIFeverLeft.activeSelf);
			// With no setting chosen, the fever button is the one on the right and is touchable.
			Assert.Contains("UIButtonForFeverMode", Listed("touch:"));

			Restart();
			Assert.Equal(1, GameManager.digCount); // saved as the day began
		}

		[Fact]
		public void J6_TheTeamDigsByItselfDroppingCoinsAndLayingRows()
		{
			StartWithTeam(30, 30, 1, 8); // with the Merlion no monster holds the team up
			Play("tap UIButtonForStartDig");
			// Allows up to 90 seconds of play for four rows to be broken.
			WaitUntil(() => Team.breakLineCount >= 4, 90);

			// Four rows of 7 make 28 blocks. Less the 3 the team stood on, that gives the 25. More
			// may break before the wait ends.
			Assert.True(GameManager.breakBlock >= 25);
			Assert.True(FrontDigger.info.currentStamina < 30);
			Assert.Matches("coin[0-9]+", PickUp);
			Assert.Contains("linePanelText: Line 4", Game.Run("show"));
			Assert.Equal(4d, GameManager.stageBonusTime[0]);
			Assert.Equal(11, BlockManager.Instance.currentVert); // a row laid below the first ten
			Assert.DoesNotContain(BonusManager.Instance.bonusObjects, b => b.currentState == ObjectBase.ObjectState.Active); // magic 1 / 2 = 0 boxes
			Assert.Equal(0, GameManager.gold); // nothing banked before a coin is touched
		}

		[Fact]
		public void J7_TouchingACoinBanksItsValueAndUntouchedCoinsFade()
		{
			StartWithTeam(30, 30, 1, 8);
			Play("tap UIButtonForStartDig");
			// Only a coin that has stopped moving is chosen, so the tap finds it where "pick up:"
			// lists it.
			WaitUntil(() => CoinManager.Instance.coinObjects.Any(c => c.currentState == ObjectBase.ObjectState.Active && !c.isMove), 20);
			CoinObject coin = CoinManager.Instance.coinObjects.First(c => c.currentState == ObjectBase.ObjectState.Active && !c.isMove);
			int value = coin.faceValue;
			Assert.Contains(coin.name, Listed("pick up:"));

			Play("tap " + coin.name);
			// The tap marks the coin at once, but the gold is counted only after it flies, hence
			// the wait.
			Assert.True(coin.isGet); // it flies to the counter
			Play("wait 1");
			Assert.True(GameManager.gold >= value);
			// The counter shows the total through ChangeCoin's formatting, so the text is built
			// the same way.
			Assert.Contains("coinText: " + GameManager.ChangeCoin(GameManager.gold), Game.Run("show"));
			// The total is kept before giving up. That way the later asserts show that fading
			// coins bank nothing and that the total survives Restart.
			int gold = GameManager.gold;

			Play("tap UIButtonForPause", "tap UIButtonForScreenGiveup");
			EndOfDay();
			Assert.Matches("coin[0-9]+", PickUp); // left where they fell
			Play("wait 11"); // for 10 s, then they fade
			Assert.Empty(Listed("pick up:"));
			Assert.Equal(gold, GameManager.gold);
			Restart();
			Assert.Equal(gold, GameManager.gold);
		}

		[Fact]
		public void J8_AMonsterHoldsTheTeamUntilTappedFiveTimes()
		{
			// Stage 9 without item 8, so unlike J6 a monster stops the digging here.
			StartWithTeam(100, 100, 9);
			Play("tap UIButtonForStartDig");
			// A Hurdle of type Weak is the monster. The wait allows up to 60 seconds for one to
			// reach the front.
			WaitUntil(() => Front.currentType == BlockManager.BlockType.Hurdle && Front.currentHurdleType == BlockManager.HurdleType.Weak, 60);
			BlockObject monster = Front;
			int broken = GameManager.breakBlock;
			float stamina = FrontDigger.info.currentStamina;

			Play("wait 3");
			Assert.Same(monster, Front); // digging does not break it
			Assert.Equal(broken, GameManager.breakBlock);
			Assert.True(FrontDigger.info.currentStamina < stamina); // each fruitless hit still costs stamina
			Assert.Contains(monster.name, Listed("touch:"));

			// Four taps leave it a Hurdle and the fifth turns it into a DeadHurdle.
			// AHurdleTakesFiveTapsOrThreeWithTheSword checks the same count.
			for (int i = 0; i < 4; i++) Play("tap " + monster.name);
			Assert.Equal(BlockManager.BlockType.Hurdle, monster.currentType);
			Play("tap " + monster.name);
			Assert.Equal(BlockManager.BlockType.DeadHurdle, monster.currentType);
			// A monster killed by taps is counted in breakMonster. The block itself is counted in
			// breakBlock only once it is cleared.
			Assert.Equal(1, GameManager.breakMonster);
			Assert.Matches("coin[0-9]+", PickUp);

			WaitUntil(() => Front != monster, 3); // the next hit clears it away
			Assert.Equal(broken + 1, GameManager.breakBlock);
		}

		[Fact]
		public void J9_J7_ATreasureBoxOpensOnTheFourthTapIntoCoinsAndCrystals()
		{
			StartWithTeam(1000, 1000, 11, 4, 8); // the eye of Ra: more boxes; the Merlion: monsters dug through
			Play("tap UIButtonForStartDig");
			// Waits up to 120 seconds of play for an active box that holds crystals.
			WaitUntil(() => ActiveBox(b => b.crystal > 0) != null, 120);
			BonusObject box = ActiveBox(b => b.crystal > 0);
			// Counts only active coins of that face value; the asserts expect exactly one more per
			// tap on the box.
			Func<int> boxCoins = () => CoinManager.Instance.coinObjects.Count(c => c.currentState == ObjectBase.ObjectState.Active && c.faceValue == 161051); // 11^5

			// Taps 1 to 3 each add one coin while the box stays Active. The fourth adds the fourth
			// coin and closes the box.
			for (int i = 1; i <= 3; i++)
			{
				Play("tap " + box.name);
				Assert.Equal(i, boxCoins());
			}
			Assert.Equal(ObjectBase.ObjectState.Active, box.currentState);
			Assert.DoesNotContain("Crystal", PickUp);
			Play("tap " + box.name);
			Assert.Equal(4, boxCoins());
			Assert.Equal(ObjectBase.ObjectState.Inactive, box.currentState);
			Assert.Equal(1, Team.breakBoxCount);
			// The crystals appear in "pick up:" under names starting with "Crystal", one for each
			// unit of box.crystal.
			string[] crystals = Listed("pick up:").Where(n => n.StartsWith("Crystal")).ToArray();
			Assert.Equal(box.crystal, crystals.Length);

			Play("wait 1"); // they land
			foreach (string crystal in crystals) Play("tap " + crystal);
			// Gives the tapped crystals time to fly and be banked before the count is read.
			Play("wait 1.5");
			Assert.Equal(crystals.Length, GameManager.crystal);
			Assert.Contains("crystalText: " + crystals.Length, Game.Run("show"));
		}

		[Fact]
		public void J10_TwentyTapsFillTheFeverAndTheNextDoublesPowerForThreeSeconds()
		{
			// A power of 3 makes the fever's doubling easy to see as 6.
			StartWithTeam(50, 3);
			Play("tap UIButtonForStartDig", "wait 3");
			// Twenty taps fill the gauge but do not yet start the fever.
			for (int i = 0; i < 20; i++) Play("tap UIButtonForFeverMode");
			Assert.False(FrontDigger.isFeverMode);
			// The character is held in a local so the asserts follow this one even if the front
			// character changes.
			CharacterObject digger = FrontDigger;

			Play("tap UIButtonForFeverMode");
			Assert.True(digger.isFeverMode);
			Assert.Equal(6f, digger.info.power);
			Assert.Equal(1, GameManager.feverCount);
			// Still on at 2.9 seconds and off by 3.1 seconds, which brackets the 3-second fever
			// with 0.1 seconds on each side.
			Play("wait 2.9");
			Assert.True(digger.isFeverMode);
			Play("wait 0.2");
			Assert.False(digger.isFeverMode);
			// Power returns from 6 to the stored 3 when the fever ends.
			Assert.Equal(3f, digger.info.power);
		}

		[Fact]
		public void J11_TheFeverButtonGoesOnTheSideChosenInTheSettings()
		{
			StartReturning();
			// Choosing left stores 0 under "FeverButton". TapsOutsideTheirScreenDoNothing finds
			// the default of 1, the right side.
			Play("tap UIButtonForSettings", "tap UIButtonForFeverDirectionLeft", "tap UIButtonForCloseSettings");
			Assert.Equal(0, PlayerPrefs.GetInt("FeverButton"));
			Restart();
			// After Restart the title screen comes back, so the same steps as StartReturning lead
			// home before the dig starts.
			Play("wait 3", "tap UIButtonForGameStart", "wait 3", "tap UIButtonForStartDig");

			Assert.True(Team.UIFeverLeft.activeSelf);
			Assert.False(Team.UIFeverRight.activeSelf);
			Assert.Contains("UIButtonForFeverModeLeft", Listed("touch:"));
			// DoesNotContain on an array checks whole elements, so "UIButtonForFeverModeLeft" does
			// not count as "UIButtonForFeverMode".
			Assert.DoesNotContain("UIButtonForFeverMode", Listed("touch:"));
			Play("wait 3");
			// As on the right, twenty taps fill the gauge and the twenty-first starts the fever.
			for (int i = 0; i < 21; i++) Play("tap UIButtonForFeverModeLeft");
			Assert.Equal(1, GameManager.feverCount);
		}

		[Fact]
		public void J12_PauseStopsTimeResumeGoesOnAndGivingUpEndsTheDay()
		{
			StartWithTeam(50, 3);
			Play("tap UIButtonForStartDig", "wait 3", "tap UIButtonForPause");
			Assert.True(GameManager.Instance.isPaused);
			// With the time scale at 0, the five-second wait moves neither Time.time nor the
			// digging.
			Assert.Equal(0f, Time.timeScale);
			float time = Time.time;
			int broken = GameManager.breakBlock;
			Play("wait 5");
			Assert.Equal(time, Time.time);
			Assert.Equal(broken, GameManager.breakBlock);

			Play("tap UIButtonForScreenResume");
			Assert.False(GameManager.Instance.isPaused);
			Assert.Equal(1f, Time.timeScale);
			Play("tap UIButtonForPause", "tap UIButtonForPause"); // the button itself toggles back
			Assert.False(GameManager.Instance.isPaused);

			Play("tap UIButtonForPause", "tap UIButtonForScreenGiveup");
			Assert.False(GameManager.Instance.isPaused);
			// Giving up empties every character's stamina. That is what ends the day, and EndOfDay
			// then waits it out.
			Assert.True(Team.characters.All(c => c.info.currentStamina <= 0));
			EndOfDay();
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			// Starting from day 1, one finished day moves the count to 2.
			Assert.Equal(2, GameManager.day);
		}

		[Fact]
		public void J13_StaminaOutEndsTheDayWithItsSummarySavedAndHome()
		{
			StartWithTeam(1, 30); // five hits
			Play("tap UIButtonForStartDig");
			// Once stamina runs out, the play type turns to Block. EndOfDay then waits for Home.
			WaitUntil(() => PlayType == GameManager.PlayType.Block, 30);
			Assert.True(FrontDigger.info.currentStamina <= 0);
			EndOfDay();
			Assert.Equal(GameManager.PlayType.Home, PlayType);

			Assert.Equal(2, GameManager.day);
			Assert.Contains("textMesh: Day 2", Game.Run("show"));
			Assert.Equal(1, BannerView.Showing);
			Assert.Empty(BlockManager.Instance.currentBlockList);
			Assert.All(Team.characters, c => Assert.Equal(1f, c.info.currentStamina)); // rested
			int broken = GameManager.breakBlock;
			// On stage 1 the per-stage count at index 0 matches breakBlock. It is cast because
			// blockCounts does not hold ints.
			Assert.Equal(broken, (int)GameManager.blockCounts[0]);

			Restart();
			Assert.Equal(2, GameManager.day);
			Assert.Equal(broken, GameManager.breakBlock);
			Assert.Equal(broken, (int)GameManager.blockCounts[0]);
		}

		[Fact]
		public void J14_TheThirdDayOffersAnAdAndWatchingItPaysGold()
		{
			StartWithTeam(2, 3);
			DigAndGiveUp();
			DigAndGiveUp();
			// The first two days end at Home. The third ends in UI, with the ad prompt.
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			DigAndGiveUp();
			Assert.Equal(GameManager.PlayType.UI, PlayType);
			// The offered reward comes from AdRewardCalc, cut to int, and is shown through
			// ChangeCoin.
			int reward = (int)Team.AdRewardCalc();
			Assert.Contains("adRewardText: " + GameManager.ChangeCoin(reward), Game.Run("show"));

			// Gives the ad time to finish and pay out.
			Play("tap UIButtonForAdWatch", "wait 3");
			// No gold was set in StartWithTeam, so after the ad the total equals the reward
			// exactly.
			Assert.Equal(reward, GameManager.gold);
			Assert.Contains("thanksRewardCoinText: " + GameManager.ChangeCoin(reward), Game.Run("show"));
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			Assert.Equal(1, PlayerPrefs.GetInt("AdsWatchCount"));
			Restart();
			Assert.Equal(reward, GameManager.gold);
		}

		// ------------------------------------------------------------------ rules and branches

		[Fact]
		public void ClosingTheAdPromptPaysNothingAndGoesHome()
		{
			StartWithTeam(2, 3);
			// The third given-up day brings the ad prompt, as in J14.
			for (int i = 0; i < 3; i++) DigAndGiveUp();
			Play("tap UIButtonForAdClose", "wait 3");
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			Assert.Equal(0, GameManager.gold);
			// Closing the prompt is recorded as a "CloseGameEndAd" event.
			Assert.Contains(GoogleAnalyticsV4.Events, e => e.Action == "CloseGameEndAd");
		}

		[Fact]
		public void TapsOutsideTheirScreenDoNothing()
		{
			StartReturning();
			// At home, the pause, fever and give-up buttons of the dig screen and the settings'
			// side button all leave the state unchanged.
			Play("tap UIButtonForPause", "tap UIButtonForFeverMode", "tap UIButtonForScreenGiveup", "tap UIButtonForFeverDirectionLeft");
			Assert.False(GameManager.Instance.isPaused);
			Assert.Equal(1, PlayerPrefs.GetInt("FeverButton", 1)); // the side is chosen in the settings only
			Assert.Equal(GameManager.PlayType.Home, PlayType);

			Play("tap UIButtonForStartDig", "wait 1", "tap UIButtonForStartDig", "tap UIButtonForAdWatch");
			Assert.Equal(1, GameManager.playCount); // a second Go dig while digging
			Assert.Equal(GameManager.PlayType.Dig, PlayType);
			// The ad button during a dig pays nothing.
			Assert.Equal(0, GameManager.gold);
		}

		[Theory]
		[InlineData(false, 3f)]
		[InlineData(true, 4.5f)] // the Eiffel tower
		public void FeverLastsThreeSecondsOrFourAndAHalfWithTheEiffelTower(bool eiffel, float seconds)
		{
			// Item 7 is the Eiffel tower's flag, set through StartWithTeam's items.
			if (eiffel) StartWithTeam(50, 3, 1, 7); else StartWithTeam(50, 3);
			Play("tap UIButtonForStartDig", "wait 3");
			for (int i = 0; i < 21; i++) Play("tap UIButtonForFeverMode");
			// Takes whichever character is in fever rather than the front one. First throws if the
			// twenty-first tap started none.
			CharacterObject digger = Team.characters.First(c => c.isFeverMode);
			// For 3 seconds this sends "wait 2.9", and for 4.5 it sends "wait 4.4". The 0.2 that
			// follows passes the end by 0.1 seconds.
			Play("wait " + (seconds - 0.1f));
			Assert.True(digger.isFeverMode);
			Play("wait 0.2");
			Assert.False(digger.isFeverMode);
		}

		[Theory]
		[InlineData(false, 5)]
		[InlineData(true, 3)] // the gladiator's sword
		public void AHurdleTakesFiveTapsOrThreeWithTheSword(bool sword, int taps)
		{
			// Item 5 is the sword's flag. Stage 9 without item 8 keeps monsters in the way.
			if (sword) StartWithTeam(100, 100, 9, 5); else StartWithTeam(100, 100, 9);
			Play("tap UIButtonForStartDig");
			WaitUntil(() => Front.currentType == BlockManager.BlockType.Hurdle && Front.currentHurdleType == BlockManager.HurdleType.Weak, 60);
			BlockObject hurdle = Front;
			// taps - 1 taps leave the hurdle standing (4 of 5, or 2 of 3), and the last tap kills
			// it.
			for (int i = 1; i < taps; i++) Play("tap " + hurdle.name);
			Assert.Equal(BlockManager.BlockType.Hurdle, hurdle.currentType);
			Play("tap " + hurdle.name);
			Assert.Equal(BlockManager.BlockType.DeadHurdle, hurdle.currentType);
		}

		[Fact]
		public void WebsAreDugThroughButSlowTheDiggerAndWithTheMerlionMonstersToo()
		{
			StartWithTeam(100, 100, 10); // stage 10 is open once the Merlion is found
			// StartWithTeam's stage - 2 rule sets flag 8 for stage 10. That is also item 8, so the
			// Merlion is in play.
			Assert.True(GameManager.unlockedStages[8]);
			Play("tap UIButtonForStartDig");
			// A Hurdle of type Slow is the web.
			WaitUntil(() => Front.currentType == BlockManager.BlockType.Hurdle && Front.currentHurdleType == BlockManager.HurdleType.Slow, 60);
			BlockObject web = Front;
			CharacterObject digger = FrontDigger;
			// No taps are sent, so the web leaves the front by being dug through within 5 seconds.
			WaitUntil(() => Front != web, 5);
			Assert.Equal(50f, digger.info.power); // half power for 5 s
			// 5.1 seconds after the halving, power is back to the stored 100.
			Play("wait 5.1");
			Assert.Equal(100f, digger.info.power);

			WaitUntil(() => Front.currentType == BlockManager.BlockType.Hurdle && Front.currentHurdleType == BlockManager.HurdleType.Weak, 60);
			BlockObject monster = Front;
			// The monster too must leave the front within 5 seconds with no taps.
			WaitUntil(() => Front != monster, 5);
			Assert.Equal(0, GameManager.breakMonster); // dug, not tapped away
		}

		[Fact]
		public void OneDayInElevenEndsOnAStaminaTipThatClosesIntoTheSummary()
		{
			StartWithTeam(2, 3);
			// Gives up days, at most 40 of them, until a day ends on the tip.
			for (int days = 0; days < 40 && !IngameUIManager.Instance.isTip; days++)
			{
				Play("tap UIButtonForStartDig", "tap UIButtonForPause", "tap UIButtonForScreenGiveup");
				WaitUntil(() => PlayType == GameManager.PlayType.Home || PlayType == GameManager.PlayType.UI, 60);
				// A day that ends in the ad prompt with no tip has the prompt closed, so the next
				// Go dig is taken.
				if (!IngameUIManager.Instance.isTip && PlayType == GameManager.PlayType.UI) Play("tap UIButtonForAdClose");
			}
			Assert.True(IngameUIManager.Instance.isTip);
			Assert.Contains("tipTitleText: Out of stamina?", Game.Run("show"));
			int day = GameManager.day;
			Play("tap UIButtonCloseTipButton");
			Assert.False(IngameUIManager.Instance.isTip);
			WaitUntil(() => GameManager.day == day + 1 && PlayType != GameManager.PlayType.Block, 10); // the summary goes on
		}
	}
}
