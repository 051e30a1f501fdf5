/*
 * Static helper that sends the game's analytics events to both Google Analytics and Flurry, using
 * the enum names as the category, action and event strings. Every public method except
 * OnApplicationQuit first calls init. The first call to init takes the GoogleAnalyticsV4 instance
 * from GameManager, calls DispatchHits and starts a session on both services; later calls do
 * nothing. retention logs plain events, timedEventStart and timedEventEnd open and close Flurry
 * timed events, and buy records a Google transaction whose amount is read from the action name.
 */
using UnityEngine;
using System.Collections.Generic;
using Tapjoy;

/// <summary>
/// Analyze manager.
/// </summary>
public class AnalyzeManager
{
	/// <summary>
	/// Unity project id.
	/// </summary>
	private const string UnityprojectId = "YOUR_UNITY_PROJECT_ID";
	public const string FLURRY_KEY = "YOUR_FLURRY_API_KEY";
	/// <summary>
	/// Null until init runs, and every logging method relies on the instance init takes from
	/// GameManager.
	/// </summary>
	static GoogleAnalyticsV4 googleAnalytics = null;
	
	public enum ActionType
	{
		startGame,
		tutorialEnd,
		stageUnlockDesert,
		stageUnlockIce,	
		stageUnlockVolcano,
		stageUnlockSphinx,
		stageUnlockColosseum,
		stageUnlockOperaHouse,
		stageUnlockEiffelTower,
		stageUnlockMerlion,	
		stageUnlockStatueOfLiberty,
		stageUnlockSpace,
		ending,
		reviewStar,
		jumpyChickenSaga,
		gridHeroes,
		spaceshipV,
		crystalPurchase0_99,
		crystalPurchase1_99,
		crystalPurchase2_99,
		crystalPurchase5_99,
		crystalPurchase9_99,
		coinExchange,
		coindouble,
		CloseGameEndAd,
		WatchGameEndAd,
		WatchBonusCoinAd,
		BuyPet,
	}

	public enum CategoryType
	{
		GamePlay,
		UI,
		IAP,
		Advertisement,
		Social,
	}

	/// <summary>
	/// Set before the services are touched, so later init calls never start a second session.
	/// </summary>
	private static bool m_isInit = false;

	/// <summary>
	/// Google receives the category and action names, while Flurry receives only the action name as
	/// an untimed event.
	/// </summary>
	public static void retention(CategoryType category, ActionType action)
	{
		init ();
		// Google
		googleAnalytics.LogEvent (
			new EventHitBuilder ()
				.SetEventCategory (category.ToString ())
				.SetEventAction (action.ToString ())
			);

		// Flurry
		FlurryAndroid.logEvent (action.ToString (),false);
	}
	
	/// <summary>
	/// The parameters go only to Flurry, and Google gets the category and action alone.
	/// </summary>
	public static void retention(CategoryType category, ActionType action, Dictionary<string,string> param)
	{
		init ();
		// Google
		googleAnalytics.LogEvent (
			new EventHitBuilder ()
				.SetEventCategory (category.ToString ())
				.SetEventAction (action.ToString ())
			);
		
		// Flurry
		FlurryAndroid.logEvent (action.ToString (), param, false);
	}

	/// <summary>
	/// Google gets only a timing hit carrying the category name. The Flurry event is opened as
	/// timed and stays open until timedEventEnd is called with the same action.
	/// </summary>
	public static void timedEventStart(CategoryType category, ActionType action)
	{
		init ();

		googleAnalytics.LogTiming (new TimingHitBuilder ().SetTimingCategory (category.ToString ()));
		FlurryAndroid.logEvent(action.ToString (), true);
	}

	public static void timedEventStart(CategoryType category, ActionType action, Dictionary<string,string> param)
	{
		init ();
		googleAnalytics.LogTiming (new TimingHitBuilder ().SetTimingCategory (category.ToString ()));
		FlurryAndroid.logEvent(action.ToString (), param, true);
	}


	/// <summary>
	/// Closes the Flurry timed event named after action, ignores category and sends nothing to
	/// Google.
	/// </summary>
	public static void timedEventEnd(CategoryType category, ActionType action)
	{
		init ();
		FlurryAndroid.endTimedEvent (action.ToString ());
	}


	public static void timedEventEnd(CategoryType category, ActionType action, Dictionary<string,string> param)
	{
		init ();
		FlurryAndroid.endTimedEvent (action.ToString (),param);
	}

	
	/// <summary>
	/// Expects one of the crystalPurchase actions, because other action names have no price after
	/// that prefix and make the price extraction throw.
	/// </summary>
	public static void buy(CategoryType category, ActionType action)
	{
		init ();
		// The action name is the transaction id, and its price part is the amount: crystalPurchase0_99 is 0.99.
		googleAnalytics.LogTransaction (action.ToString (), string.Empty, double.Parse (action.ToString ().Substring ("crystalPurchase".Length).Replace ('_', '.'), System.Globalization.CultureInfo.InvariantCulture), 0, 0);
		FlurryAndroid.logEvent(action.ToString(),false);
	}
	
	public static void init()
	{
		if (!m_isInit) {
			m_isInit = true;

			googleAnalytics = GameManager.Instance.googleanalystics;
			googleAnalytics.DispatchHits ();

			// Start Session
			googleAnalytics.StartSession ();
			FlurryAndroid.onStartSession (FLURRY_KEY,false,false);

		}
	}

	/// <summary>
	/// Needs init to have run first; googleAnalytics stays null until then.
	/// </summary>
	public static void OnApplicationQuit()
	{
		googleAnalytics.StopSession ();
		googleAnalytics.Dispose ();
		FlurryAndroid.onEndSession ();

	}
}
