/*
 * Tests the settings panel, language, notifications, cloud save and load, achievements, the review
 * prompt, promotion and the banner, each by taps from a fresh or returning start. The console
 * output is captured for the whole test, so toasts, dialogs, opened links and service calls can be
 * checked as text. Mark records the output length before an action and PrintedSince returns only
 * what came after it. Several tests restart the game to prove that a setting or purchase was
 * saved, and the rule tests check that buttons do nothing when their panel is not open or is
 * covered.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Settings, social and services (jobs.md 2.E, J38-J50), played by taps from the start.</summary>
	public class SettingsTests : GameTest
	{
		/// <summary>
		/// Collects everything written to the console while this test runs.
		/// </summary>
		readonly StringWriter m_out = new StringWriter();
		readonly TextWriter m_console = Console.Out;

		/// <summary>
		/// The redirect is in place before any test step runs, so every line printed from then on
		/// is captured.
		/// </summary>
		public SettingsTests() { Console.SetOut(m_out); }

		/// <summary>
		/// Restores the console that was current when the test was created, before the base cleanup
		/// runs.
		/// </summary>
		public override void Dispose()
		{
			Console.SetOut(m_console);
			base.Dispose();
		}

		/// <summary>What the game and the plug-in stand-ins printed since the mark.</summary>
		string PrintedSince(int mark) { return m_out.ToString().Substring(mark); }

		/// <summary>
		/// Take the mark before the action so that older output such as startup lines is left out
		/// of PrintedSince.
		/// </summary>
		int Mark { get { return m_out.GetStringBuilder().Length; } }

		static IngameUIManager UI { get { return IngameUIManager.Instance; } }

		static GameManager.PlayType PlayType { get { return GameManager.Instance.currentPlayType; } }

		static AudioManager Audio { get { return AudioManager.Instance; } }

		/// <summary>The diggers' power and stamina levels together.</summary>
		static float Levels()
		{
			// Three diggers at level 1 in both stats give 3 × (1 + 1) = 6, and a single upgrade
			// makes it 7.
			float sum = 0f;
			foreach (CharacterObject c in CharacterManager.Instance.characters) sum += c.info.power + c.info.stamina;
			return sum;
		}

		/// <summary>A returning player on the title screen, not yet signed in to Play Games.</summary>
		void StartReturningOnTitle()
		{
			// The count of 3 is saved before the restart, so the new run loads as a returning
			// player and stays on the title after three seconds.
			GameManager.tutCount = 3;
			GameManager.Instance.SaveData();
			Restart();
			Play("wait 3");
		}

		// ------------------------------------------------------------ one test per job

		[Fact]
		public void J38_SettingsOpenOverHomeAndCloseBackToHome()
		{
			StartReturning();
			Play("tap UIButtonForSettings");
			Assert.Equal(GameManager.PlayType.UI, PlayType);
			Assert.True(UI.isSetting);
			// The open and close animations are checked through the last clip played on the
			// settings panel.
			Assert.Equal("OpenSettings", UI.settings.animation.lastPlayed);
			Assert.True(UI.blackScreen.activeSelf);
			Assert.Contains("text textversionId: Version :1.0", Game.Run("show"));

			Play("tap UIButtonForCloseSettings");
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			Assert.False(UI.isSetting);
			Assert.Equal("CloseSettings", UI.settings.animation.lastPlayed);
			Assert.False(UI.blackScreen.activeSelf);
		}

		[Fact]
		public void J39_MusicToggleMutesStopsAndIsKeptAfterRestart()
		{
			StartReturning();
			Assert.True(Audio.ingameBgmObject.IsPlaying);
			Play("tap UIButtonForSettings", "tap UIButtonForMusic");
			// The saved value is 1 when the music is off and 0 when it is back on.
			Assert.Equal(1, PlayerPrefs.GetInt("Music"));
			Assert.False(Audio.ingameBgmObject.IsPlaying);
			Assert.Equal(0f, Audio.ingameBgmObject.volume);
			Assert.True(SettingsManager.Instance.musicMask.activeSelf);

			// Straight after the restart, before any wait, the saved choice already sets the
			// volume to 0 and shows the off text.
			Restart();
			Assert.Equal(0f, Audio.ingameBgmObject.volume);
			Assert.True(SettingsManager.Instance.musicOffText.renderer.enabled);
			Play("wait 3", "tap UIButtonForSettings", "tap UIButtonForMusic");
			Assert.Equal(0, PlayerPrefs.GetInt("Music"));
			Assert.True(Audio.ingameBgmObject.IsPlaying);
			// Turning the music back on restarts the music and restores a volume of 0.7.
			Assert.Equal(0.7f, Audio.ingameBgmObject.volume);
		}

		[Fact]
		public void J40_SoundToggleSilencesEffectsAndIsKeptAfterRestart()
		{
			StartReturning();
			Play("tap UIButtonForSettings", "tap UIButtonForSound");
			// Every effect source is set to 0, and the saved value 1 again means off.
			Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
			Assert.All(Audio.sfxObjectList, o => Assert.Equal(0f, o.volume));
			Assert.True(SettingsManager.Instance.soundMask.activeSelf);

			Restart();
			Assert.All(Audio.sfxObjectList, o => Assert.Equal(0f, o.volume));
			Play("wait 3", "tap UIButtonForSettings", "tap UIButtonForSound");
			Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
			Assert.All(Audio.sfxObjectList, o => Assert.Equal(0.7f, o.volume));
		}

		[Fact]
		public void J41_LanguageChosenInTheSetterIsSavedAndResizesTheStageName()
		{
			// The first seven stages are unlocked, so stage 8 can be chosen and its name shows at
			// home.
			StartReturning(() =>
			{
				for (int i = 0; i < 7; i++) GameManager.unlockedStages[i] = true;
				GameManager.stage = 8;
			});
			Assert.Equal("Eiffel Tower", UI.stageText.text);
			Assert.Equal(15, UI.stageText.fontSize);

			Play("tap UIButtonForSettings", "tap UIButtonForLanguageSetter");
			Assert.True(UI.isLanguageSetter);
			// Picking a language saves it at once and re-sizes the stage name: 15 in English, 17
			// in Russian and 20 in Korean.
			Play("tap UIButtonForLanageChange3");
			Assert.Equal(I18NLanguage.Russian, SettingsManager.LanguageType);
			Assert.Equal((int)I18NLanguage.Russian, PlayerPrefs.GetInt("Language"));
			Assert.Equal("Эйфелева башня", UI.stageText.text);
			Assert.Equal(17, UI.stageText.fontSize);
			Play("tap UIButtonForLanageChange1");
			Assert.Equal("에펠탑", UI.stageText.text);
			Assert.Equal(20, UI.stageText.fontSize);

			// The back key closes only the language setter and leaves the settings open.
			Play("back");
			Assert.False(UI.isLanguageSetter);
			Assert.True(UI.isSetting);
			Play("tap UIButtonForCloseSettings");
			Assert.Equal(GameManager.PlayType.Home, PlayType);

			// The last choice, Korean, is the one loaded after the restart.
			Restart();
			Assert.Equal(I18NLanguage.Korean, SettingsManager.LanguageType);
		}

		[Fact]
		public void J42_NotificationsOffCancelsAndOnSchedulesTheSavingBoxNotice()
		{
			// The returning start has notifications on, so the first tap turns them off.
			StartReturning(() => GameManager.stageFloors[0] = 2);
			// The same collection is read after each tap, so it shows what is scheduled at that
			// moment.
			var scheduled = AndroidNotificationManager.Instance.Scheduled;
			Play("tap UIButtonForSettings", "tap UIButtonForSetNotification");
			Assert.False(GameManager.isLocalPush);
			Assert.Empty(scheduled);

			// Turning notifications on schedules exactly one notice, with the notification icon
			// and a positive delay.
			Play("tap UIButtonForSetNotification");
			Assert.True(GameManager.isLocalPush);
			AndroidNotificationBuilder notice = Assert.Single(scheduled);
			Assert.Equal("notification_icon", notice.IconName);
			Assert.True(notice.Delay > 0);

			// Turning them off again clears the schedule, and the off state is kept across the
			// restart.
			Play("tap UIButtonForSetNotification");
			Assert.Empty(scheduled);
			Restart();
			Assert.False(GameManager.isLocalPush);
		}

		[Fact]
		public void J43_CreditsOpenOverSettingsAndCloseByButtonOrBackKey()
		{
			StartReturning();
			// Credits open over the settings and use the second black screen.
			Play("tap UIButtonForSettings", "tap UIButtonForCredit");
			Assert.True(UI.isCredit);
			Assert.True(UI.blackScreen2.activeSelf);
			Play("tap UIButtonForCloseCredit");
			Assert.False(UI.isCredit);
			Assert.False(UI.blackScreen2.activeSelf);

			// The back key closes the credits alone, so the settings stay open and the play type
			// stays UI.
			Play("tap UIButtonForCredit", "back");
			Assert.False(UI.isCredit);
			Assert.Equal("CloseCredit", SettingsManager.Instance.creditObject.animation.lastPlayed);
			Assert.True(UI.isSetting);
			Assert.Equal(GameManager.PlayType.UI, PlayType);
		}

		[Fact]
		public void J44_CopyIdPutsThePlayerIdOnTheClipboard()
		{
			StartReturning();
			// The mark is taken before the settings open, so the toast must come from the copy
			// tap.
			int mark = Mark;
			Play("tap UIButtonForSettings");
			Assert.Contains("text textObjectId: " + GameManager.ObjectId + "\n", Game.Run("show"));
			Play("tap UIButtonForCopyID");
			// The id shown in the settings and the clipboard text must be the same non-empty id.
			Assert.Equal(GameManager.ObjectId, Clipboard.GetString());
			Assert.NotEmpty(GameManager.ObjectId);
			Assert.Contains("[toast] UserID Copied", PrintedSince(mark));
		}

		[Fact]
		public void J45_CloudSaveSignsInFirstThenSaves()
		{
			StartReturningOnTitle();
			// The title start is not signed in, so the first save tap only signs in and writes no
			// cloud save.
			Play("tap UIButtonForSettings", "tap UIButtonForSave");
			Assert.True(Social.localUser.authenticated);
			Assert.DoesNotContain("[cloud] saved", m_out.ToString());

			// Once signed in, the second tap saves and shows the toast.
			Play("tap UIButtonForSave");
			Assert.Contains("[cloud] saved gamedata", m_out.ToString());
			Assert.Contains("[toast] Saved to the cloud", m_out.ToString());
		}

		[Fact]
		public void J46_CloudLoadBringsBackTheSavedProgress()
		{
			// The cloud save is taken with 500 gold and all levels at 1, then changed by an
			// upgrade and a purchase.
			StartReturning(() => GameManager.gold = 500);
			Play("tap UIButtonForSettings", "tap UIButtonForSave", "tap UIButtonForCloseSettings");
			// The quick upgrade costs 5 gold (500 → 495) and raises the levels from 6 to 7.
			Play("tap UIButtonForQuickUpgrade");
			Assert.Equal(495, GameManager.gold);
			Assert.Equal(7f, Levels());
			// The purchase is marked as paid beforehand, so tapping the double-coin item buys it.
			AndroidInAppPurchaseManager.MarkPaidForTest("doublecoin");
			Play("tap UIButtonForOpenShop", "tap UIButtonForDoubleCoin", "tap UIButtonForCloseShop");
			Assert.True(GameManager.Instance.isDoubleCoin);

			// Loading restores the saved gold and levels and updates the coin text too.
			Play("tap UIButtonForSettings", "tap UIButtonForLoad");
			Assert.Equal(500, GameManager.gold);
			Assert.Contains("text coinText: 500", Game.Run("show"));
			Assert.Equal(6f, Levels());
			Assert.Contains("[toast] Loaded from the cloud", m_out.ToString());
			// The purchase made after the cloud save is kept.
			Assert.True(GameManager.Instance.isDoubleCoin && GameManager.Instance.isAdRemoved);
			Assert.False(GameManager.Instance.bannerView.gameObject.activeSelf);

			// The loaded progress is saved, so it comes back after the restart along with the
			// purchase.
			Restart();
			Assert.Equal(500, GameManager.gold);
			Assert.True(GameManager.Instance.isDoubleCoin);
		}

		[Fact]
		public void J47_ADigEarnsAnAchievementThatTheButtonShows()
		{
			// With 9 blocks already broken, one day of digging reaches at least 10 and earns one
			// achievement.
			StartReturning(() => GameManager.breakBlock = 9);
			Play("tap UIButtonForStartDig");
			EndOfDay();
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			Assert.True(GameManager.breakBlock >= 10);
			// Single also asserts that this is the only achievement recorded.
			var earned = Assert.Single(PlayGamesPlatform.Instance.Achievements);
			Assert.Equal(100d, earned.Value); // per cent: unlocked

			int mark = Mark;
			Play("tap UIButtonForAchievement");
			Assert.Contains("[achievements] " + earned.Key + " 100", PrintedSince(mark));
		}

		[Fact]
		public void J48_EighthPlayOpensTheReviewPromptAndRatingOpensTheStorePage()
		{
			StartReturning();
			// A play count of 7 makes this dig the eighth play, which is the one that opens the
			// review prompt.
			GameManager.playCount = 7;
			Play("tap UIButtonForStartDig");
			EndOfDay();
			Assert.Equal("ReviewOpen", UI.review.animation.lastPlayed);

			int mark = Mark;
			// Rating saves 1 under "Review", opens the store page, closes the prompt and returns
			// home without the black screen.
			Play("tap UIButtonForOpenReviewUI");
			Assert.Equal(1, PlayerPrefs.GetInt("Review"));
			Assert.Contains("[open] market://details?id=", PrintedSince(mark));
			Assert.Equal("ReviewClose", UI.review.animation.lastPlayed);
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			Assert.False(UI.blackScreen.activeSelf);
		}

		[Fact]
		public void J49_PromotionPageButtonOpensTheStorePageAndGoesHome()
		{
			StartReturning();
			Play("tap UIButtonForPromotion");
			Assert.Equal(GameManager.PlayType.UI, PlayType);

			int mark = Mark;
			// The page button opens the store page, logs an analytics event, closes the promotion
			// and returns home.
			Play("tap UIBUttonForPromotionPage1");
			Assert.Contains("[open] market://details?id=", PrintedSince(mark));
			Assert.Contains("[analytics] event UI/gridHeroes", PrintedSince(mark));
			Assert.False(UI.isPromotion);
			Assert.Equal(GameManager.PlayType.Home, PlayType);

			// The back key also closes the promotion and returns home.
			Play("tap UIButtonForPromotion", "back");
			Assert.False(UI.isPromotion);
			Assert.Equal(GameManager.PlayType.Home, PlayType);
		}

		[Fact]
		public void J50_BannerShowsAtHomeAndHidesWhileDigging()
		{
			StartReturning();
			// Showing counts the banners on screen: one at home and none while digging.
			Assert.Equal(1, BannerView.Showing);
			Play("tap UIButtonForStartDig");
			Assert.Equal(0, BannerView.Showing);
			EndOfDay();
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			Assert.Equal(1, BannerView.Showing);
		}

		// ------------------------------------------------------------ rules and branches

		[Fact]
		public void FirstStart_WithNoSaveAnEnglishSystemStartsInEnglish()
		{
			// A first start with no saved language comes up in English, and the first stage name
			// is in English too.
			Assert.Equal(I18NLanguage.English, SettingsManager.LanguageType);
			Assert.Contains("text stageText: Forest", Game.Run("show"));
		}

		[Fact]
		public void Texts_LoadAlsoWhenTheFileEndsWithANewLine()
		{
			// The text is read before the reload and compared after loading the same file with a
			// newline added at its end.
			string english = I18NTexts.Get(637);
			I18NCSVParser.SetCSV(Resources.Load<TextAsset>("I18NTexts").text + "\n");
			I18NCSVParser.Instance.Load();
			Assert.Equal(english, I18NTexts.Get(637));
		}

		[Fact]
		public void TitleScreen_SettingsLanguageAndCopyIdWorkBeforeTheGameStartsAndCloseBackToTitle()
		{
			// On the title the copy button works without the settings open.
			Play("wait 3", "tap UIButtonForCopyID");
			Assert.Equal(GameManager.ObjectId, Clipboard.GetString());

			Play("tap UIButtonForSettings");
			Assert.Equal(GameManager.PlayType.UI, PlayType);
			Assert.True(UI.blackScreen3.activeSelf);
			// Over the title the settings use the third black screen, and a language can be chosen
			// there too.
			Play("tap UIButtonForLanguageSetter", "tap UIButtonForLanageChange2");
			Assert.Equal(I18NLanguage.German, SettingsManager.LanguageType);

			// The first back closes the language setter and the second closes the settings, which
			// returns to Main and not Home.
			Play("back", "back");
			Assert.Equal(GameManager.PlayType.Main, PlayType);
			Assert.False(UI.isSetting);
			Assert.False(UI.blackScreen3.activeSelf);
			Play("tap UIButtonForGameStart", "wait 3");
			Assert.Equal(GameManager.PlayType.Home, PlayType);
		}

		[Fact]
		public void SettingsButtons_DoNothingOutsideTheOpenSettings()
		{
			StartReturning();
			int mark = Mark;
			// None of these settings buttons has any effect while the settings are closed: no
			// saved value, credit, language or clipboard text changes.
			Play("tap UIButtonForMusic", "tap UIButtonForSound", "tap UIButtonForCredit", "tap UIButtonForSetNotification",
				"tap UIButtonForCopyID", "tap UIButtonForSave", "tap UIButtonForLoad", "tap UIButtonForLanageChange1");
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			// Both values are still 0, so neither music nor sound was turned off.
			Assert.Equal(0, PlayerPrefs.GetInt("Music") + PlayerPrefs.GetInt("Sound"));
			Assert.False(UI.isCredit);
			Assert.True(GameManager.isLocalPush);
			Assert.Equal("", Clipboard.GetString());
			Assert.Equal(I18NLanguage.English, SettingsManager.LanguageType);

			// The achievements button works at home only, not over the settings.
			Play("tap UIButtonForSettings", "tap UIButtonForAchievement");
			// No bracketed line was printed, so no toast, cloud call or achievement list came from
			// any of these taps.
			Assert.DoesNotContain("[", PrintedSince(mark));
		}

		[Fact]
		public void LanguageSetter_LocksTheSettingsUntilTheBackKeyClosesIt()
		{
			StartReturning();
			// While the language setter is open, the settings controls under it are locked.
			Play("tap UIButtonForSettings", "tap UIButtonForLanguageSetter");
			Assert.True(UI.blackScreen2.activeSelf);
			Play("tap UIButtonForCloseSettings", "tap UIButtonForMusic", "tap UIButtonForSound", "tap UIButtonForCredit");
			Assert.True(UI.isSetting);
			Assert.Equal(0, PlayerPrefs.GetInt("Music") + PlayerPrefs.GetInt("Sound"));
			Assert.False(UI.isCredit);

			// Only the back key closes the setter, and it plays the closing animation.
			Play("back");
			Assert.False(UI.isLanguageSetter);
			Assert.Equal("CloseLanguageSetter", UI.languageSetter.animation.lastPlayed);
			Assert.False(UI.blackScreen2.activeSelf);
			Assert.Equal(GameManager.PlayType.UI, PlayType);
			Play("back");
			Assert.Equal(GameManager.PlayType.Home, PlayType);
		}

		[Fact]
		public void Cloud_SaveRefusedInTheWalkThroughAndLoadWithoutASaveChangesNothing()
		{
			// Before the walk-through the save is refused with an alert.
			Play("wait 3", "tap UIButtonForSettings", "tap UIButtonForSave");
			Assert.Contains("[dialog] Alert: Not available before finishing Tutorial", m_out.ToString());
			Play("tap UIButtonForCloseSettings", "tap UIButtonForGameStart", "wait 3");
			// Once the walk-through starts, the button lock also keeps the settings from opening.
			Assert.True(Tutorial.Instance.isButtonLock);
			Play("tap UIButtonForSettings");
			Assert.False(UI.isSetting);

			// Loading with no cloud save shows a dialog and leaves the gold at 70, with no cloud
			// output.
			StartReturning(() => GameManager.gold = 70);
			Play("tap UIButtonForSettings", "tap UIButtonForLoad");
			Assert.Contains("[dialog] Cloud Load: No saved game found", m_out.ToString());
			Assert.Equal(70, GameManager.gold);
			Assert.DoesNotContain("[cloud]", m_out.ToString());
		}

		[Fact]
		public void ReviewPrompt_OnStageTwoAtTheFifthFloorComesBackHomeUntilRated()
		{
			// With stage 2 at floor 3 and enough gold, one floor is built, which makes the current
			// floor 4 and opens the review prompt.
			StartReturning(() =>
			{
				GameManager.unlockedStages[0] = true;
				GameManager.stage = 2;
				GameManager.stageFloors[1] = 3;
				GameManager.gold = 20000;
			});
			Play("tap UIButtonForBuildHouse", "tap UIButtonForBuildFloor", "wait 5");
			Assert.Equal(4, GameManager.currentFloor);
			Assert.Equal("ReviewOpen", UI.review.animation.lastPlayed);
			Assert.True(UI.blackScreen.activeSelf);
			// Both close buttons 1 and 2 close the prompt without rating, so "Review" stays 0.
			Play("tap UIButtonForCloseReviewUI1");
			Assert.Equal(0, PlayerPrefs.GetInt("Review"));
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			Assert.False(UI.blackScreen.activeSelf);

			// Since no rating was given, closing the settings at home opens the prompt again.
			Play("tap UIButtonForSettings", "tap UIButtonForCloseSettings");
			Assert.True(UI.blackScreen.activeSelf);
			Play("tap UIButtonForCloseReviewUI2");
			Assert.Equal(0, PlayerPrefs.GetInt("Review"));
			Assert.False(UI.blackScreen.activeSelf);

			Play("tap UIButtonForSettings", "tap UIButtonForCloseSettings");
			Assert.True(UI.blackScreen.activeSelf);
			int mark = Mark;
			// Button 0 rates: "Review" becomes 1 and the store page opens.
			Play("tap UIButtonForCloseReviewUI0");
			Assert.Equal(1, PlayerPrefs.GetInt("Review"));
			Assert.Contains("[open] market://details?id=", PrintedSince(mark));

			// After rating, closing the settings no longer brings the prompt back.
			Play("tap UIButtonForSettings", "tap UIButtonForCloseSettings");
			Assert.False(UI.blackScreen.activeSelf);
			Assert.Equal(GameManager.PlayType.Home, PlayType);
		}

		[Fact]
		public void ReviewPrompt_OtherPlaysDoNotOpenIt()
		{
			StartReturning();
			// A play count of 3 makes this the fourth play, and no review animation has played at
			// all.
			GameManager.playCount = 3;
			Play("tap UIButtonForStartDig");
			EndOfDay();
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			Assert.Null(UI.review.animation.lastPlayed);
		}

		[Fact]
		public void Banner_NeverShownOnceAdsAreRemoved()
		{
			// With ads removed before the start, no banner shows at home or after a day of
			// digging.
			StartReturning(() => GameManager.Instance.isAdRemoved = true);
			Assert.Equal(0, BannerView.Showing);
			Play("tap UIButtonForStartDig");
			EndOfDay();
			Assert.Equal(GameManager.PlayType.Home, PlayType);
			Assert.Equal(0, BannerView.Showing);
		}
	}
}
