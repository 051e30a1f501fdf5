/*
 * Drives the game by scripted commands and taps through the title screen, the quit dialog, popup
 * closing by the back key, the first-run walk-through, saving across restarts and the idle life at
 * home. Each test starts from a fresh title screen or from StartReturning, then checks the play
 * type, the open panels and the saved values after each step. Listed and StateLine read the text
 * that the "show" command returns. WaitUntil advances game time in half-second steps and fails
 * once its limit is reached, so a stalled walk-through fails the test instead of hanging.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Session, navigation, the first-run walk-through, saving, and life at home (J1–J4, J51, J52).</summary>
	public class SessionTests : GameTest
	{
		/// <summary>The names `show` lists after "label: ".</summary>
		string[] Listed(string label)
		{
			// Takes the first line that starts with the label and a colon, then splits what
			// follows it. For example, with "open: isQuit" and the label "open", it skips 4 + 2
			// characters and returns { "isQuit" }. A bare "open: " gives an empty array because
			// empty entries are removed.
			string line = Game.Run("show").Split('\n').First(l => l.StartsWith(label + ": "));
			return line.Substring(label.Length + 2).Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>Lets game time pass, half a second at a time, until done (at most `seconds`).</summary>
		void WaitUntil(Func<bool> done, float seconds, string what)
		{
			// The done check runs before each wait, so nothing waits if it already holds. With
			// seconds = 10 there are at most 20 waits of 0.5 before the assert fails, and the
			// failure message names what was awaited.
			for (float t = 0f; !done(); t += 0.5f)
			{
				Assert.True(t < seconds, "still waiting for " + what);
				Play("wait 0.5");
			}
		}

		/// <summary>
		/// The last line starting with "gold " is taken as the save-relevant state line, which
		/// allows two runs to be compared as plain strings.
		/// </summary>
		static string StateLine(string show) { return show.Split('\n').Last(l => l.StartsWith("gold ")); }

		[Fact]
		public void J1_StartButtonLeavesTheTitleScreenForHomeAndStartsTheWalkThrough()
		{
			// A fresh run opens on the title screen, which the play type Main stands for.
			Assert.Equal(GameManager.PlayType.Main, GameManager.Instance.currentPlayType);
			Play("wait 3", "tap UIButtonForGameStart", "wait 3");
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
			Assert.False(IngameUIManager.isMain);
			Assert.True(Tutorial.Instance.isPlay);
			Assert.NotNull(HouseManager.Instance.currentHouse);
		}

		[Fact]
		public void J1_ReturningPlayerStartsAtHomeWithoutTheWalkThrough()
		{
			// The setup runs before the returning start, so the 123 gold must come through it
			// unchanged and no walk-through may begin.
			StartReturning(() => GameManager.gold = 123);
			Assert.False(Tutorial.Instance.isPlay);
			Assert.Equal(123, GameManager.gold);
			Assert.Equal(5, HouseManager.Instance.currentHouse.MaxFloor);
		}

		[Fact]
		public void J2_BackKeyOpensTheQuitDialog_CloseKeepsTheScreen_QuitEndsThePlayer()
		{
			IngameUIManager ui = IngameUIManager.Instance;
			// The back key on the title screen opens the quit dialog, and "show" then lists it as
			// the only open panel.
			Play("wait 3", "back");
			Assert.True(ui.isQuit);
			Assert.Equal(new[] { "isQuit" }, Listed("open"));
			Assert.Equal(GameManager.PlayType.UI, GameManager.Instance.currentPlayType);
			Play("tap UIButtonForCloseQuit");
			Assert.False(ui.isQuit);
			Assert.Empty(Listed("open"));
			// Closing the dialog goes back to the screen it came from: Main here and Home further
			// down.
			Assert.Equal(GameManager.PlayType.Main, GameManager.Instance.currentPlayType);

			StartReturning();
			Play("back");
			Assert.True(IngameUIManager.Instance.isQuit);
			Play("tap UIButtonForCloseQuit");
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
			// Quit is not immediate: it is still false right after the tap and becomes true only
			// once 0.3 s of game time has passed, and that wait's output carries the session-end
			// lines.
			Play("back", "tap UIButtonForQuit");
			Assert.False(Game.Quit);
			string printed = Printed("wait 0.3");
			Assert.True(Game.Quit);
			// The analytics sessions end with the game.
			Assert.Contains("[analytics] session ended", printed);
			Assert.Contains("[flurry] session ended", printed);
		}

		[Fact]
		public void J3_BackKeyClosesTheTopPopup_CreditsBeforeSettings()
		{
			StartReturning(() => GameManager.gold = 5); // an upgrade within reach: closing the upgrades rolls no gold tip
			IngameUIManager ui = IngameUIManager.Instance;
			// Each entry pairs the button that opens a popup with the flag that reports it open,
			// so the loop checks that every one of them opens into the UI play type and closes by
			// the back key alone.
			var popups = new Tuple<string, Func<bool>>[]
			{
				Tuple.Create("UIButtonForOpenShop", (Func<bool>)(() => ui.isShop)),
				Tuple.Create("UIButtonForPet", (Func<bool>)(() => ui.isPet)),
				Tuple.Create("UIButtonForUpgrade", (Func<bool>)(() => ui.isUpgrade)),
				Tuple.Create("UIButtonForBuildHouse", (Func<bool>)(() => ui.isBuildHouse)),
				Tuple.Create("UIButtonForOpenBook", (Func<bool>)(() => ui.isBook)),
				Tuple.Create("UIButtonForStageMenu", (Func<bool>)(() => ui.isStageMenu)),
			};
			foreach (var popup in popups)
			{
				Play("tap " + popup.Item1);
				Assert.True(popup.Item2(), popup.Item1);
				Assert.Equal(GameManager.PlayType.UI, GameManager.Instance.currentPlayType);
				// No close button is tapped here: the back key does the closing, and a second of
				// game time passes before the flags are checked.
				Play("back", "wait 1");
				Assert.False(popup.Item2(), popup.Item1);
				// The back key must close the popup and not also bring up the quit dialog.
				Assert.False(ui.isQuit);
				Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);
			}

			// The credits over the settings: the second check closes the credits alone.
			Play("tap UIButtonForSettings", "tap UIButtonForCredit", "back");
			Assert.False(ui.isCredit);
			Assert.True(ui.isSetting);
			Play("back");
			Assert.False(ui.isSetting);
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);

			// While digging the back key does nothing.
			Play("tap UIButtonForStartDig", "back");
			Assert.False(ui.isQuit);
			Assert.Equal(GameManager.PlayType.Dig, GameManager.Instance.currentPlayType);
		}

		[Fact]
		public void Tutorial_LocksHoldDuringTheStory_TheBackKeyIncluded()
		{
			// At one second the splash still covers the title, so this first tap has no effect and
			// the second tap, at three seconds, is the one that starts the game.
			Play("wait 1", "tap UIButtonForGameStart");
			Assert.Equal(GameManager.PlayType.Main, GameManager.Instance.currentPlayType); // the splash still shows
			Play("wait 2", "tap UIButtonForGameStart", "wait 3");
			// During the story every one of these inputs is locked, and the next asserts prove
			// that none of them opened anything or started a dig.
			Play("back", "tap UIButtonForStartDig", "tap UIButtonForOpenShop", "tap UIButtonForUpgrade");
			IngameUIManager ui = IngameUIManager.Instance;
			Assert.False(ui.isQuit || ui.isShop || ui.isUpgrade);
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);

			// The story ends by itself; the dig button then works.
			Play("wait 8", "tap UIButtonForStartDig");
			Assert.Equal(GameManager.PlayType.Dig, GameManager.Instance.currentPlayType);
		}

		[Fact]
		public void J4_FirstRunWalkThroughByTaps_EndsInTheNormalGame()
		{
			// Skipping the first story panel and tapping dig starts the walk-through's first dig
			// straight away.
			Play("wait 3", "tap UIButtonForGameStart", "wait 3", "tap UIButtonForSkipStory1", "wait 1", "tap UIButtonForStartDig");
			Tutorial t = Tutorial.Instance;
			Assert.Equal(GameManager.PlayType.Dig, GameManager.Instance.currentPlayType);
			Assert.Equal(67, BlockManager.Instance.currentBlockList.Count); // ten rows of 7, less the 3 the team stands on

			// The first broken block holds the diggers until coins are taken.
			WaitUntil(() => Listed("open").Contains("coinInfo"), 10, "the coin panel");
			Assert.True(CharacterManager.Instance.isPaused);
			// Every coin that "show" lists under "pick up" is tapped, which releases the paused
			// diggers.
			foreach (string coin in Listed("pick up")) Play("tap " + coin);
			WaitUntil(() => t.feverPointer.activeSelf, 10, "the fever pointer");
			Assert.False(t.coinInfo.activeSelf);

			// The fever button is tapped up to 30 times, stopping as soon as the fever info shows.
			for (int i = 0; i < 30 && !t.feverInfo.activeSelf; i++) Play("tap UIButtonForFeverMode");
			Assert.True(t.isFirstFeverActivated);
			Play("tap UIButtonForOKButton");
			WaitUntil(() => t.changeInfo.activeSelf, 10, "the position-change info");
			Play("tap UIButtonForCloseInfo");

			WaitUntil(() => t.hurdlePointer.activeSelf, 10, "the hurdle pointer");
			// Single also asserts that exactly one hurdle is listed at this point.
			string hurdle = Listed("hurdle").Single();
			for (int i = 0; i < 10 && !t.hurdleInfo.activeSelf; i++) Play("tap " + hurdle);
			Play("tap UIButtonForCloseHurdleInfo");

			// Stamina out: the stamina panel, then the day ends and the reward tops gold up.
			WaitUntil(() => t.staminaInfo.activeSelf, 15, "the stamina panel");
			Play("tap UIButtonForOKButton");
			WaitUntil(() => t.rewardInfo.activeSelf, 10, "the reward panel");
			Assert.Equal(1, GameManager.tutCount);
			Assert.Equal(2, GameManager.day);
			Assert.Equal(40, GameManager.gold); // six upgrades at 5 and the first floor at 10

			// Upgrades by pointers, in order only.
			Play("tap UIButtonCloseRewardInfoButton", "tap UIButtonForUpgrade", "tap UIButtonForCloseUpgradeInfo");
			Assert.True(IngameUIManager.Instance.upgradeOptions[0].pointer.gameObject.activeSelf);
			// Only the pointed option may be bought, so this out-of-order stamina tap is ignored
			// and the gold stays at 40.
			Play("tap UIButtonForUpgradeOptionStamina1");
			Assert.Equal(40, GameManager.gold);
			// The loop taps Power1, Stamina1 and so on up to Stamina3, six buys at 5 each, so 40 −
			// 30 = 10. Each option number matches one digger, which leaves all three at level 2 in
			// both stats.
			for (int i = 1; i <= 3; i++) Play("tap UIButtonForUpgradeOptionPower" + i, "tap UIButtonForUpgradeOptionStamina" + i);
			Assert.Equal(10, GameManager.gold);
			Assert.All(CharacterManager.Instance.characters, c => Assert.Equal(new[] { 2f, 2f }, new[] { c.info.power, c.info.stamina }));
			Play("tap UIButtonForCloseUpgrade");
			Assert.True(t.quickInfo.activeSelf);

			// The house: the first floor, the stage bonus, the item.
			Play("tap UIButtonForOKButton", "tap UIButtonForBuildHouse", "tap UIButtonForCloseHouseInfo", "tap UIButtonForBuildFloor");
			WaitUntil(() => t.bonusInfo.activeSelf, 10, "the bonus info");
			Assert.Equal(1, GameManager.currentFloor);
			Play("tap UIButtonForCloseBonusInfo");
			Assert.True(t.itemInfo.activeSelf);
			Play("tap UIButtonForOKButton");

			Assert.False(t.isPlay);
			Assert.False(t.isButtonLock || t.isDigLock || t.isHurdleLock || t.isFeverLock || t.isCoinLock || t.isBuildLock || t.isUpgradeLock);
			Assert.Equal(2, GameManager.tutCount);
			Assert.Equal(GameManager.PlayType.Home, GameManager.Instance.currentPlayType);

			// Saved: the next run starts straight in the normal game.
			Restart();
			Assert.Equal(2, GameManager.tutCount);
			Play("wait 3", "tap UIButtonForGameStart", "wait 3");
			Assert.False(Tutorial.Instance.isPlay);
			Assert.Equal(1, GameManager.currentFloor);
			Play("tap UIButtonForStartDig");
			Assert.Equal(GameManager.PlayType.Dig, GameManager.Instance.currentPlayType);
			// The dig just started is counted as the first play once the walk-through is done.
			Assert.Equal(1, GameManager.playCount);
		}

		[Fact]
		public void J51_UpgradesFloorPetAndDaySurviveARestart()
		{
			// Plenty of gold and crystal, with the first stage unlocked and stage 2 chosen, so
			// every buy below is affordable.
			StartReturning(() =>
			{
				GameManager.gold = 100000;
				GameManager.crystal = 1000;
				GameManager.unlockedStages[0] = true;
				GameManager.stage = 2;
			});
			// One power and one stamina upgrade, the change speed upgrade, a floor, the second pet
			// and then a full day of digging, which saves the results.
			Play("tap UIButtonForUpgrade", "tap UIButtonForUpgradeOptionPower2", "tap UIButtonForUpgradeOptionStamina3",
				"tap UIButtonForUpgradeChangeSpeed", "tap UIButtonForCloseUpgrade",
				"tap UIButtonForBuildHouse", "tap UIButtonForBuildFloor", "wait 5", "tap UIButtonForCloseHouseMenu", "wait 1",
				"tap UIButtonForPet", "tap UIButtonForPetPopup1", "tap UIButtonForClosePetMenu", "wait 1",
				"tap UIButtonForStartDig", "wait 1");
			WaitUntil(() => GameManager.Instance.currentPlayType == GameManager.PlayType.Home, 30, "the end of the day");
			// The state line is captured at home after the day, and it must read the same after
			// the restart.
			string before = StateLine(Game.Run("show"));
			Assert.Contains("stage 2, floor 1, day 2", before);
			Assert.True(GameManager.gold < 100000 && GameManager.crystal < 1000);

			Restart();
			Play("wait 3", "tap UIButtonForGameStart", "wait 3");
			Assert.Equal(before, StateLine(Game.Run("show")));
			CharacterObject[] c = CharacterManager.Instance.characters;
			// Power2 raised only the second digger's power and Stamina3 only the third digger's
			// stamina, so the expected values are 1, 2, 1 and 1, 1, 2.
			Assert.Equal(new[] { 1f, 2f, 1f, 1f, 1f, 2f }, new[] { c[0].info.power, c[1].info.power, c[2].info.power, c[0].info.stamina, c[1].info.stamina, c[2].info.stamina });
			Assert.Equal(4.5f, CharacterManager.Instance.changeSpeed);
			Assert.Equal(new[] { false, true, false }, PetManager.Instance.hasPet);
			// The bought pet must also be the one assigned to the diggers, not just marked as
			// owned.
			Assert.Same(PetManager.Instance.pets[1], CharacterManager.Instance.pet);
		}

		[Fact]
		public void J52_AtHomeTheDiggersAndPetWanderAndChat_CloudsDrift()
		{
			// Home is alive from the start.
			StartReturning(() => GameManager.crystal = 50);
			// The first pet is bought with the crystal set above, so the home scene has a pet to
			// move.
			Play("tap UIButtonForPet", "tap UIButtonForPetPopup0", "tap UIButtonForClosePetMenu");
			CharacterObject[] c = CharacterManager.Instance.characters;
			// Three digger positions followed by the pet's position, taken before any time passes.
			Vector3[] start = c.Select(x => x.transform.localPosition).Concat(new[] { PetManager.Instance.pets[0].transform.localPosition }).ToArray();
			Cloud cloud = UnityEngine.Object.FindObjectsOfType(typeof(Cloud)).Cast<Cloud>().First(x => x.name == "@Cloud");
			float cloudX = cloud.transform.position.x;

			// A question from the stage's lines, and the partner's answer with the same number.
			int speaker = -1, n = 0;
			// The loop variable n belongs to the test method, so when a bubble matches, n keeps
			// that question's number for the answer check below.
			WaitUntil(() =>
			{
				for (int i = 0; i < 3; i++)
					for (n = 1; n <= 2; n++)
						if (c[i].speechBubble.activeSelf && c[i].speechText.text == I18NTexts.Get("1-Q" + n)) { speaker = i; return true; }
				return false;
			}, 10, "a question");
			// The partner is the next digger in turn: if digger 2 asks, digger (2 + 1) % 3 = 0
			// answers.
			Assert.Equal(I18NTexts.Get("1-A" + n), c[(speaker + 1) % 3].speechText.text);
			Assert.Contains("text speechText: " + I18NTexts.Get("1-Q" + n), Game.Run("show"));

			Play("wait 3");
			Vector3[] now = c.Select(x => x.transform.localPosition).Concat(new[] { PetManager.Instance.pets[0].transform.localPosition }).ToArray();
			// After three seconds the diggers and the pet have all moved, and the cloud has
			// drifted toward smaller x.
			Assert.NotEqual(start.Take(3), now.Take(3));
			Assert.NotEqual(start[3], now[3]);
			Assert.True(cloud.transform.position.x < cloudX);
		}
	}
}
