/*
 * Reports achievement progress and leaderboard scores through Unity's Social API. Init must run
 * first. It fills the shared AchievementList with one entry per achievement name. The report
 * methods then read that entry's divisor, turn the given value into a 0 to 100 percentage, and
 * send it with the ID at the same position in AchievementIDList. Scores go to the leaderboard ID
 * chosen by enum position.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCenterManager : MonoBehaviour
{
	/// <summary>
	/// A record built by Init. AchievementMAX is the divisor that turns a reported value into a
	/// completion fraction.
	/// </summary>
	public class AchievementInfo
	{
		public int AchievementIndex;
		public string AchievementID;
		public AchievementType AchievementType;
		public int AchievementMAX;
		
		public AchievementInfo(int index, string id, AchievementType type, int max)
		{
			AchievementIndex = index;
			AchievementID = id;
			AchievementType = type;
			AchievementMAX = max;
		}
	}	

	/// <summary>
	/// Each name's integer value is both its key in AchievementList and its index in
	/// AchievementIDList. Inserting or reordering names therefore changes which ID each name
	/// reports. EndofIndex bounds the loop in Init and must stay last. The 37 names before it match
	/// the 37 IDs.
	/// </summary>
	public enum AchievementName
	{
	    Blocks10,
	    
	    Blocks50,
	    
	    Blocks100,
	    
	    Blocks500,
	    
	    Blocks1000,
	    
	    Lines10,
	    Lines20,
	    Lines30,
	    Lines40,
	    Lines50,
	    
	    Fevers10,
	    Fevers25,
	    Fevers50,
	    Fevers100,
	    
	    Hurdles10,
	    Hurdles25,
	    Hurdles50,
	    Hurdles100,
	    Hurdles500,
	    
	    Power10,
	    
	    Stamina10,
	    
	    Speed5,
	    
	    FirstUpgrade,
	    
	    FirstBuild,
	    
	    SuperHelmet,
	    
	    GenieHand,

	    SuperBoots,
	    
	    Princess,
	    
	    RingOfPrincess,
	    
	    EyeOfLa,
	    
	    SwordOfGladiator,
	    
	    OperaHouse,
	    
	    EiffelTower,
	    
	    Merlion,
	    
	    StatueOfLiberty,
	    
	    Tutorial,
	    
	    TheDigger,

	    EndofIndex
	}
	
	/// <summary>
	/// Both values lead to the same calculation in ReportProgress and Increment.
	/// </summary>
	public enum AchievementType
	{
	    Total,
	    OneTime
	}

	/// <summary>
	/// Each value indexes LeaderboardIDList by position, so the two lists must keep the same order.
	/// </summary>
	public enum LeadreboardName
	{
		BestScore,
		TotalPoint
	}
	
	/// <summary>
	/// Position i holds the ID for AchievementName value i. Init throws IndexOutOfRangeException if
	/// this array has fewer entries than the value of EndofIndex.
	/// </summary>
	private static string[] AchievementIDList = {
	    "YOUR_ACHIEVEMENT_ID_01",
	    "YOUR_ACHIEVEMENT_ID_02",
	    "YOUR_ACHIEVEMENT_ID_03",
	    "YOUR_ACHIEVEMENT_ID_04",
	    "YOUR_ACHIEVEMENT_ID_05",

	    "YOUR_ACHIEVEMENT_ID_06",
	    "YOUR_ACHIEVEMENT_ID_07",
	    "YOUR_ACHIEVEMENT_ID_08",
	    "YOUR_ACHIEVEMENT_ID_09",
	    "YOUR_ACHIEVEMENT_ID_10",
	
	    "YOUR_ACHIEVEMENT_ID_11",
	    "YOUR_ACHIEVEMENT_ID_12",
	    "YOUR_ACHIEVEMENT_ID_13",
	    "YOUR_ACHIEVEMENT_ID_14",

	    "YOUR_ACHIEVEMENT_ID_15",
	    "YOUR_ACHIEVEMENT_ID_16",
	    "YOUR_ACHIEVEMENT_ID_17",
	    "YOUR_ACHIEVEMENT_ID_18",
	    "YOUR_ACHIEVEMENT_ID_19",
	
	    "YOUR_ACHIEVEMENT_ID_20",
	    
	    "YOUR_ACHIEVEMENT_ID_21",
	
	    "YOUR_ACHIEVEMENT_ID_22",
	
	    "YOUR_ACHIEVEMENT_ID_23",
	
	    "YOUR_ACHIEVEMENT_ID_24",
	    
	    "YOUR_ACHIEVEMENT_ID_25",
	    "YOUR_ACHIEVEMENT_ID_26",
	    "YOUR_ACHIEVEMENT_ID_27",
	    "YOUR_ACHIEVEMENT_ID_28",

	    "YOUR_ACHIEVEMENT_ID_29",
	    
	    "YOUR_ACHIEVEMENT_ID_30",
	
	    "YOUR_ACHIEVEMENT_ID_31",
	
	    "YOUR_ACHIEVEMENT_ID_32",
	
	    "YOUR_ACHIEVEMENT_ID_33",
	    "YOUR_ACHIEVEMENT_ID_34",
	    "YOUR_ACHIEVEMENT_ID_35",
	    "YOUR_ACHIEVEMENT_ID_36",
	    
	    "YOUR_ACHIEVEMENT_ID_37"
	};

	/// <summary>
	/// Keyed by the AchievementName value as an int, and empty until Init runs.
	/// </summary>
	public static Dictionary<int, AchievementInfo> AchievementList = new Dictionary<int, AchievementInfo>();

	private static string[] LeaderboardIDList = {
		"YOUR_LEADERBOARD_ID_BEST_SCORE", // BestScore
		"YOUR_LEADERBOARD_ID_TOTAL_POINT" // TotalPoint
	};
	
	public static void Init ()
	{
		// Clearing first lets Init run more than once without Add throwing on duplicate keys.
		AchievementList.Clear();
		
		for (int i = 0; i < (int)AchievementName.EndofIndex; i++)
		{
		    // Every entry is OneTime with max 1, so a reported value of 1 counts as complete.
		    AchievementList.Add(i, new AchievementInfo(i, AchievementIDList[i], AchievementType.OneTime, 1));
		}
	}
	
	/// <summary>
	/// Init must run first, or the lookup throws KeyNotFoundException. Both types report reportVal
	/// / max as a percentage, so with max 1, a reportVal of 1 reports 100.
	/// </summary>
	public static void ReportProgress (AchievementName name, int reportVal)
	{
		float percentCompleted = 0;
		switch(AchievementList[(int)name].AchievementType)
		{
	    case AchievementType.Total:
            percentCompleted = (float)reportVal / (float)AchievementList[(int)name].AchievementMAX;
	        break;
	    case AchievementType.OneTime:
            percentCompleted = (float)reportVal / (float)AchievementList[(int)name].AchievementMAX;
	        break;
		}

		// The fraction is scaled to a 0 to 100 percentage. The callback body is empty, so neither
		// success nor failure is acted on.
		Social.ReportProgress(AchievementIDList[(int)name], percentCompleted * 100, delegate(bool success) {
		});
	}
	
	/// <summary>
	/// Computes the percentage from step exactly as ReportProgress does from reportVal and sends it
	/// through the same call. Step is therefore reported as the progress value, not added to
	/// earlier progress here. With max 1, a step of 1 sends 100.
	/// </summary>
	public static void Increment(AchievementName name, int step)
	{
		float percentCompleted = 0;
		switch(AchievementList[(int)name].AchievementType)
		{
		case AchievementType.Total:
			percentCompleted = (float)step / (float)AchievementList[(int)name].AchievementMAX;
			break;
		case AchievementType.OneTime:
			percentCompleted = (float)step / (float)AchievementList[(int)name].AchievementMAX;
			break;
		}

		Social.ReportProgress (AchievementIDList [(int)name], percentCompleted * 100, delegate(bool success) {
		});
	}
	
    /// <summary>
    /// The enum position picks the leaderboard ID, and the score is sent unchanged.
    /// </summary>
    public static void ReportScore (LeadreboardName name , int score)
    {
	    Social.ReportScore(score, LeaderboardIDList[(int)name], delegate(bool success) {
	    });
    }
	
	static System.Action<bool> cbShowAchievements;
	
	static System.Action<bool> cbShowLeaderboard;
	
    static System.Action<bool> cbShowLeaderboards;
}
