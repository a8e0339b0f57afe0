/*
 * Finds five Steam leaderboards one at a time, then downloads a global top-20 and a friends list
 * for each and writes them into UI Text panels, retrying every 0.1 s until every slot is filled.
 * FindOrCreateLeaderboards sends one find request for the first board whose handle is still zero.
 * OnLeaderboardFindResult stores the handle by board name and reschedules the find through Invoke
 * until all five are set, then starts DownloadAllLeaderboardEntries. That method likewise requests
 * the first board whose entries handle is zero. The two download callbacks fill the panels, record
 * the player's own score and reschedule until every entries slot is set. The LB_ constants index
 * every per-board array.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SteamLeaderboards : MonoBehaviour 
{
	/// <summary>
	/// Board handles indexed by the LB_ constants; a zero handle means that board has not been
	/// found yet, and the find loop keeps running until no slot is zero.
	/// </summary>
	SteamLeaderboard_t[] xenoLeaderboards = new SteamLeaderboard_t[5];
	/// <summary>
	/// Downloaded-entries handles per board, set only by the global download callback; a zero slot
	/// means that board's global list has not arrived, which keeps the download loop going.
	/// </summary>
	SteamLeaderboardEntries_t[] xenoLeaderboardEntries = new SteamLeaderboardEntries_t[5];

	// Board things
	public GameObject[] scorePanels;
	/// <summary>
	/// Both panel arrays are indexed by the LB_ constants and each element needs a Text component;
	/// a board's global panel gets the top 10 plus the player's own line, and its friend panel gets
	/// every friend entry.
	/// </summary>
	public GameObject[] friendScorePanels;

	/// <summary>
	/// Recomputed on every find result: set true on success, then cleared again if any of the five
	/// handles is still zero.
	/// </summary>
	private bool leaderboardsFound = false;
	/// <summary>
	/// Same pattern for downloads: set true at the start of each download callback and cleared if
	/// any entries slot is still zero.
	/// </summary>
	private bool initialLeaderboardEntriesDownloaded = false;

	// Steam stuff
	SteamLeaderboard_t m_SteamLeaderboard;
	/// <summary>
	/// Most recent entries handle from either download callback; the callbacks read entries through
	/// it, and the debug panel reads entry 0 from it.
	/// </summary>
	SteamLeaderboardEntries_t m_SteamLeaderboardEntries;
	
	private CallResult<UserStatsReceived_t> UserStatsReceived;
	private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
	private CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloaded;
	/// <summary>
	/// A separate call result for friends lets the global and friends requests for the same board
	/// be in flight at once, since each CallResult tracks one pending call.
	/// </summary>
	private CallResult<LeaderboardScoresDownloaded_t> FriendLeaderboardScoresDownloaded;
	private CallResult<LeaderboardScoreUploaded_t> LeaderboardScoreUploaded;
	private CallResult<LeaderboardUGCSet_t> LeaderboardUGCSet;
	private CallResult<NumberOfCurrentPlayers_t> NumberOfCurrentPlayers;
	private CallResult<GlobalAchievementPercentagesReady_t> GlobalAchievementPercentagesReady;
	private CallResult<GlobalStatsReceived_t> GlobalStatsReceived;

	/// <summary>
	/// Indexes into every per-board array; valid board ids are 0 to 4, and any other value throws
	/// when used as an index.
	/// </summary>
	public const int LB_GRAVE = 0;
	public const int LB_FOREST = 1;
	public const int LB_CITY = 2;
	public const int LB_CARNIVAL = 3;
	public const int LB_ALIEN = 4;

	public static SteamLeaderboards instance;

	SteamStatsAndAchievements m_StatsAndAchievements;

	/// <summary>
	/// Player's best score per board as seen in the friends list; each slot stays 0 until a friends
	/// download contains the local user.
	/// </summary>
	public int[] personalHighscore;

	void Awake()
	{
		// Last enabled instance wins; other scripts reach this component through the static.
		instance = this;
		// The reference is read only here, so the stats object must already be set at this point;
		// otherwise it stays missing and the error below is logged.
		m_StatsAndAchievements = SteamStatsAndAchievements.instance;
		if(!m_StatsAndAchievements)
		{
			Debug.LogError("SteamLeaderboards.cs: Steam stats & achievements object not found!!!");
		}
	}

	public void OnEnable() 
	{
		// Re-enabling clears high scores and entries handles but keeps found board handles, so the
		// find step falls straight through to a fresh download of every board.
		personalHighscore = new int[5];
		xenoLeaderboardEntries = new SteamLeaderboardEntries_t[5];
		// Without Steam the call results are never created and nothing is requested, so the panels
		// keep their existing text.
		if (!SteamManager.Initialized)
			return;

		// Call results are recreated on each enable; each one routes the completion of one
		// SteamAPICall_t to its handler.
		UserStatsReceived = CallResult<UserStatsReceived_t>.Create(OnUserStatsReceived);
		
		LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
		LeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);
		FriendLeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnFriendLeaderboardScoresDownloaded);
		LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);

		NumberOfCurrentPlayers = CallResult<NumberOfCurrentPlayers_t>.Create(OnNumberOfCurrentPlayers);
		GlobalAchievementPercentagesReady = CallResult<GlobalAchievementPercentagesReady_t>.Create(OnGlobalAchievementPercentagesReady);
		LeaderboardUGCSet = CallResult<LeaderboardUGCSet_t>.Create(OnLeaderboardUGCSet);
		GlobalStatsReceived = CallResult<GlobalStatsReceived_t>.Create(OnGlobalStatsReceived);

		// Starts the chain; it must run after the call results above exist, because it calls Set
		// on LeaderboardFindResult.
		FindOrCreateLeaderboards();
	}

	void Update()
	{

	}

	// Since steam can hiccup, we need to loop until steam gets back to us
	void FindOrCreateLeaderboards()
	{
		if (!SteamManager.Initialized)
			return;

		// Only the first board still at zero is requested per call; the find callback reschedules
		// this method, so the five boards resolve in LB_ order over successive rounds.
		if (xenoLeaderboards[LB_GRAVE] == new SteamLeaderboard_t (0))
		{
			// Descending numeric boards, so higher scores rank first; if the board already exists,
			// Steam returns it and these sort and display settings do not change it.
			SteamAPICall_t SteamAPICall = SteamUserStats.FindOrCreateLeaderboard("Graveyard", ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
			LeaderboardFindResult.Set(SteamAPICall);
		}
		else if (xenoLeaderboards[LB_FOREST] == new SteamLeaderboard_t (0))
		{
			SteamAPICall_t SteamAPICall = SteamUserStats.FindOrCreateLeaderboard("ForestCamp", ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
			LeaderboardFindResult.Set(SteamAPICall);
		}
		else if (xenoLeaderboards[LB_CITY] == new SteamLeaderboard_t (0))
		{
			SteamAPICall_t SteamAPICall = SteamUserStats.FindOrCreateLeaderboard("EndlessCity", ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
			LeaderboardFindResult.Set(SteamAPICall);
		}
		else if (xenoLeaderboards[LB_CARNIVAL] == new SteamLeaderboard_t (0))
		{
			SteamAPICall_t SteamAPICall = SteamUserStats.FindOrCreateLeaderboard("Carnival", ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
			LeaderboardFindResult.Set(SteamAPICall);
		}
		else if (xenoLeaderboards[LB_ALIEN] == new SteamLeaderboard_t (0))
		{
			SteamAPICall_t SteamAPICall = SteamUserStats.FindOrCreateLeaderboard("AlienShip", ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
			LeaderboardFindResult.Set(SteamAPICall);
		}
		else
		{
			// Next is download entries
			DownloadAllLeaderboardEntries();
		}
	}

	// Updates the leaderboard
	public void UpdateLeaderboardScore(int lbid, int score)
	{
		if (!SteamManager.Initialized)
			return;
		
		// KeepBest leaves the stored score unchanged if the new one is not better; lbid must be 0
		// to 4, and until the find loop has filled that slot the upload goes to a zero handle.
		SteamAPICall_t SteamAPICall = SteamUserStats.UploadLeaderboardScore(xenoLeaderboards[lbid], ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
		// The upload result goes to OnLeaderboardScoreUploaded, which reads nothing, so the panels
		// and personalHighscore change only on a later download.
		LeaderboardScoreUploaded.Set(SteamAPICall);
		
		// Award score-based achievements
		m_StatsAndAchievements.CheckAndTriggerScoreAchievements(lbid, score);
	}

	/// <summary>
	/// Requests one board per call: the first whose entries slot is zero. The callbacks reschedule
	/// this method until all five slots are filled.
	/// </summary>
	public void DownloadAllLeaderboardEntries()
	{
		if (!SteamManager.Initialized)
			return;
		
		if (xenoLeaderboardEntries[LB_GRAVE] == new SteamLeaderboardEntries_t (0))
		{
			// Global ranks 1 to 20, so up to 20 entries come back, of which the callback shows 10.
			DownloadLeaderboardEntries(xenoLeaderboards[LB_GRAVE], ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
			// The requestType and range arguments passed here do not change the friends request;
			// see DownloadFriendLeaderboardEntries.
			DownloadFriendLeaderboardEntries(xenoLeaderboards[LB_GRAVE], ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
		}
		else if (xenoLeaderboardEntries[LB_FOREST] == new SteamLeaderboardEntries_t (0))
		{
			DownloadLeaderboardEntries(xenoLeaderboards[LB_FOREST], ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
			DownloadFriendLeaderboardEntries(xenoLeaderboards[LB_FOREST], ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
		}
		else if (xenoLeaderboardEntries[LB_CITY] == new SteamLeaderboardEntries_t (0))
		{
			DownloadLeaderboardEntries(xenoLeaderboards[LB_CITY], ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
			DownloadFriendLeaderboardEntries(xenoLeaderboards[LB_CITY], ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
		}
		else if (xenoLeaderboardEntries[LB_CARNIVAL] == new SteamLeaderboardEntries_t (0))
		{
			DownloadLeaderboardEntries(xenoLeaderboards[LB_CARNIVAL], ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
			DownloadFriendLeaderboardEntries(xenoLeaderboards[LB_CARNIVAL], ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
		}
		else if (xenoLeaderboardEntries[LB_ALIEN] == new SteamLeaderboardEntries_t (0))
		{
			DownloadLeaderboardEntries(xenoLeaderboards[LB_ALIEN], ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
			DownloadFriendLeaderboardEntries(xenoLeaderboards[LB_ALIEN], ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
		}
	}

	public void DownloadLeaderboardEntries(SteamLeaderboard_t lb, ELeaderboardDataRequest requestType, int rangeStart, int rangeEnd)
	{
		if (!SteamManager.Initialized)
			return;

		SteamAPICall_t SteamAPICall = SteamUserStats.DownloadLeaderboardEntries(lb, requestType , rangeStart, rangeEnd);
		LeaderboardScoresDownloaded.Set(SteamAPICall);
	}

	public void DownloadFriendLeaderboardEntries(SteamLeaderboard_t lb, ELeaderboardDataRequest requestType, int rangeStart, int rangeEnd)
	{
		if (!SteamManager.Initialized)
			return;
		
		// The call always uses the friends data request, whatever requestType is passed; for a
		// friends request Steam ignores the range and returns every friend's entry, the local
		// user's included.
		SteamAPICall_t SteamAPICall = SteamUserStats.DownloadLeaderboardEntries(lb, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends , rangeStart, rangeEnd);
		FriendLeaderboardScoresDownloaded.Set(SteamAPICall);
	}

	//-----------------------------------------------------------------------------
	// Purpose: Render debug interface
	//-----------------------------------------------------------------------------
	public void Render()
	{
		// GUILayout calls only work during an OnGUI pass, so this debug panel must be drawn from
		// one; each button sends a request through the shared call results.
		if (GUILayout.Button("FindOrCreateLeaderboard(\"Graveyard\", k_ELeaderboardSortMethodAscending, k_ELeaderboardDisplayTypeNumeric)"))
		{
			SteamAPICall_t SteamAPICall = SteamUserStats.FindOrCreateLeaderboard("Graveyard", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
			// This result goes to OnLeaderboardFindResult like the real find loop, so it can store
			// the Graveyard handle and start downloads.
			LeaderboardFindResult.Set(SteamAPICall);
			print("FindOrCreateLeaderboard(\"Graveyard\", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric) - " + SteamAPICall);
		}
		if (GUILayout.Button("FindLeaderboard(\"Graveyard\")"))
		{
			SteamAPICall_t SteamAPICall = SteamUserStats.FindLeaderboard("Graveyard");
			LeaderboardFindResult.Set(SteamAPICall);
			print("FindLeaderboard(\"Graveyard\") - " + SteamAPICall);
		}
		// Zero means no board has been found yet, so blank labels are shown instead of querying a
		// zero handle.
		if (m_SteamLeaderboard != new SteamLeaderboard_t (0))
		{
			GUILayout.Label("GetLeaderboardName(m_SteamLeaderboard) : " + SteamUserStats.GetLeaderboardName(m_SteamLeaderboard));
			GUILayout.Label("GetLeaderboardEntryCount(m_SteamLeaderboard) : " + SteamUserStats.GetLeaderboardEntryCount(m_SteamLeaderboard));
			GUILayout.Label("GetLeaderboardSortMethod(m_SteamLeaderboard) : " + SteamUserStats.GetLeaderboardSortMethod(m_SteamLeaderboard));
			GUILayout.Label("GetLeaderboardDisplayType(m_SteamLeaderboard) : " + SteamUserStats.GetLeaderboardDisplayType(m_SteamLeaderboard));
		}
		else
		{
			GUILayout.Label("GetLeaderboardName(m_SteamLeaderboard) : ");
			GUILayout.Label("GetLeaderboardEntryCount(m_SteamLeaderboard) : ");
			GUILayout.Label("GetLeaderboardSortMethod(m_SteamLeaderboard) : ");
			GUILayout.Label("GetLeaderboardDisplayType(m_SteamLeaderboard) : ");
		}
		if (GUILayout.Button("DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 5)"))
		{
			SteamAPICall_t SteamAPICall = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 5);
			// Shares the global download call result, so the result lands in
			// OnLeaderboardScoresDownloaded and rewrites the matching score panel.
			LeaderboardScoresDownloaded.Set(SteamAPICall);
			print("DownloadLeaderboardEntries(" + m_SteamLeaderboard + ", ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 5) - " + SteamAPICall);
		}
		if (GUILayout.Button("DownloadLeaderboardEntriesForUsers(m_SteamLeaderboard, Users, Users.Length)"))
		{
			// Asks only for the local user's entry on the last found board.
			CSteamID[] Users = {SteamUser.GetSteamID()};
			SteamAPICall_t SteamAPICall = SteamUserStats.DownloadLeaderboardEntriesForUsers(m_SteamLeaderboard, Users, Users.Length);
			LeaderboardScoresDownloaded.Set(SteamAPICall);
			print("DownloadLeaderboardEntriesForUsers(" + m_SteamLeaderboard + ", " + Users + ", " + Users.Length + ") - " + SteamAPICall);
		}
		
		LeaderboardEntry_t LeaderboardEntry;
		if (GUILayout.Button("GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, 0, out LeaderboardEntry, null, 0)"))
		{
			// Reads entry 0 from whichever entries handle arrived last, global or friends.
			bool ret = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, 0, out LeaderboardEntry, null, 0);
			print("GetDownloadedLeaderboardEntry(" + m_SteamLeaderboardEntries + ", 0, out LeaderboardEntry, null, 0) - " + ret + " -- " + LeaderboardEntry.m_steamIDUser + " -- " + LeaderboardEntry.m_nGlobalRank + " -- " + LeaderboardEntry.m_nScore + " -- " + LeaderboardEntry.m_cDetails + " -- " + LeaderboardEntry.m_hUGC);
		}
		if (GUILayout.Button("UploadLeaderboardScore(m_SteamLeaderboard, k_ELeaderboardUploadScoreMethodForceUpdate, (int)10, ScoreDetails, 0)"))
		{
			// ForceUpdate writes the score 10 even if it is lower than the stored one, unlike the
			// KeepBest upload used in normal play.
			SteamAPICall_t SteamAPICall = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, 10, null, 0);
			LeaderboardScoreUploaded.Set(SteamAPICall);
			print("UploadLeaderboardScore(" + m_SteamLeaderboard + ", ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, " + 10 + ", null, 0) - " + SteamAPICall);
			
		}
		if (GUILayout.Button("SteamUserStats.AttachLeaderboardUGC(m_SteamLeaderboard, RemoteStorageTest.m_UGCHandle)"))
		{
			// Passes the invalid UGC handle, whatever the button label shows.
			SteamAPICall_t SteamAPICall = SteamUserStats.AttachLeaderboardUGC(m_SteamLeaderboard, UGCHandle_t.Invalid);
			LeaderboardUGCSet.Set(SteamAPICall);
			print("SteamUserStats.AttachLeaderboardUGC(" + m_SteamLeaderboard + ", " + UGCHandle_t.Invalid + ") - " + SteamAPICall);
		}
		if (GUILayout.Button("GetNumberOfCurrentPlayers()"))
		{
			SteamAPICall_t SteamAPICall = SteamUserStats.GetNumberOfCurrentPlayers();
			NumberOfCurrentPlayers.Set(SteamAPICall);
			print("GetNumberOfCurrentPlayers() - " + SteamAPICall);
		}
		if (GUILayout.Button("RequestGlobalAchievementPercentages()"))
		{
			SteamAPICall_t SteamAPICall = SteamUserStats.RequestGlobalAchievementPercentages();
			GlobalAchievementPercentagesReady.Set(SteamAPICall);
			print("RequestGlobalAchievementPercentages() - " + SteamAPICall);
		}
		
		string AchievementName;
		float AchievementPercent;
		bool AchievementAchieved;
		// Runs on every GUI pass, not behind a button; 120u is the name buffer size, and -1 means
		// no achievement info is available.
		int iAchievement = SteamUserStats.GetMostAchievedAchievementInfo(out AchievementName, 120u, out AchievementPercent, out AchievementAchieved);
		if (iAchievement != -1)
		{
			GUILayout.Label("GetMostAchievedAchievementInfo(out Name, 120, out Percent, out Achieved) : " + iAchievement + " -- " + AchievementName + " -- " + AchievementPercent + " -- " + AchievementAchieved);
		}
		else
		{
			GUILayout.Label("GetMostAchievedAchievementInfo(out Name, 120, out Percent, out Achieved) : " + iAchievement);
		}
		if (iAchievement != -1)
		{
			// Only asked when the first lookup succeeded, since the next call continues from that
			// index.
			iAchievement = SteamUserStats.GetNextMostAchievedAchievementInfo(iAchievement, out AchievementName, 120u, out AchievementPercent, out AchievementAchieved);
			GUILayout.Label("GetNextMostAchievedAchievementInfo(out Name, 120, out Percent, out Achieved) : " + iAchievement + " -- " + AchievementName + " -- " + AchievementPercent + " -- " + AchievementAchieved);
		}
		
		float AchievementAchievedPercent;
		// Returns false until global achievement percentages have been received, such as after the
		// button above.
		bool success = SteamUserStats.GetAchievementAchievedPercent("ACH_WIN_100_GAMES", out AchievementAchievedPercent);
		GUILayout.Label("GetAchievementAchievedPercent(\"ACH_WIN_100_GAMES\", out Percent) : " + success + " -- " + AchievementAchievedPercent);
		if (GUILayout.Button("SteamUserStats.RequestGlobalStats(3)"))
		{
			// Asks for 3 days of global stat history; the result goes to an empty handler.
			SteamAPICall_t SteamAPICall = SteamUserStats.RequestGlobalStats(3);
			GlobalStatsReceived.Set(SteamAPICall);
			print("SteamUserStats.RequestGlobalStats(3) - " + SteamAPICall);
		}
	}

	// For me
	public int getHighscore(int level)
	{
		// level must be 0 to 4; the value is 0 until a friends download has found the local user
		// on that board.
		return personalHighscore[level];
	}

	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
	}

	/// <summary>
	/// Registered for UserStatsReceived in OnEnable; it does nothing.
	/// </summary>
	private void OnUserStatsReceived(UserStatsReceived_t pCallback, bool bIOFailure)
	{
	}

	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
	}

	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	private void OnUserAchievementStored(UserAchievementStored_t pCallback)
	{
	}

	/// <summary>
	/// bIOFailure is not read; a failed or missing result has m_bLeaderboardFound at 0 and goes to
	/// the retry path below.
	/// </summary>
	private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_bLeaderboardFound != 0)
		{
			m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
			leaderboardsFound = true;
			// The handle is routed to its slot by the name Steam reports, so results can arrive in
			// any order and still land in the right slot.
			string lbName = SteamUserStats.GetLeaderboardName (m_SteamLeaderboard);
			if (lbName.Equals ("Graveyard")) {
				xenoLeaderboards [LB_GRAVE] = m_SteamLeaderboard;
		    } else if (lbName.Equals ("ForestCamp")) {
				xenoLeaderboards [LB_FOREST] = m_SteamLeaderboard;
			} else if (lbName.Equals ("EndlessCity")) {
				xenoLeaderboards [LB_CITY] = m_SteamLeaderboard;
			} else if (lbName.Equals ("Carnival")) {
				xenoLeaderboards [LB_CARNIVAL] = m_SteamLeaderboard;
			} else if (lbName.Equals ("AlienShip")) {
				xenoLeaderboards [LB_ALIEN] = m_SteamLeaderboard;
			} else {
				// next!
			}
			// Every slot must be non-zero before downloads start; example: after Graveyard and
			// ForestCamp are found, slot 2 is zero, so the flag goes false and the next round asks
			// for EndlessCity.
			foreach(SteamLeaderboard_t xenoBoard in xenoLeaderboards)
			{
				if(xenoBoard == new SteamLeaderboard_t (0))
				{
					leaderboardsFound = false;
				}
			}
		}
		else
		{
			// there is no leaderboard with the name
		}
		if(!leaderboardsFound)
		{
			// Invoke calls by method name after 0.1 s, so renaming FindOrCreateLeaderboards breaks
			// this retry without a compile error.
			Invoke("FindOrCreateLeaderboards", 0.1f);
		}
		else
		{
			// Reached once, on the result that fills the last slot.
			DownloadAllLeaderboardEntries();
		}
	}

	/// <summary>
	/// Handles the global top-20 for one board: stores its entries handle, writes up to 10 ranked
	/// lines into the score panel, then checks whether any board is still missing.
	/// </summary>
	private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
	{
		// loops until we have all our boards
		initialLeaderboardEntriesDownloaded = true;
		
		// Kept in the shared field so the debug panel can read the last download.
		m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;
		// The board is identified by name, so the branch, the entries slot and the panel all come
		// from the name Steam reports for the callback's handle.
		string lbName = SteamUserStats.GetLeaderboardName (pCallback.m_hSteamLeaderboard);
		if (lbName.Equals ("Graveyard")) {
			// ID is LB_GRAVE
			xenoLeaderboardEntries[LB_GRAVE] = m_SteamLeaderboardEntries;
			// SetText for the leaderBoard
			LeaderboardEntry_t[] LeaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];
			// Entries are read by index from the downloaded set; a failed read leaves that slot as
			// a default entry, shown as rank 0 with score 0.
			for (int index = 0; index < pCallback.m_cEntryCount; index++)
			{
				LeaderboardEntry_t LeaderboardEntry;
				bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
				if(success)
				{
					LeaderboardEntries[index] = LeaderboardEntry;
				}
				else
				{
					
				}
			}
			// Cleared before writing, so this callback must land before the friends callback for
			// the same board, or the player's own line appended there is wiped.
			scorePanels[LB_GRAVE].GetComponent<Text>().text = string.Empty;
			//top 10 scores
			int counter = 0;
			foreach(LeaderboardEntry_t leaderboardEntry in LeaderboardEntries)
			{
				// Each line is rank, a period, the score and the player name; example: rank 3 with
				// score 1500 gives "3. 1500 " plus the name and a newline.
				scorePanels[LB_GRAVE].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + "\n";
				counter++;
				// Caps the panel at 10 lines even though up to 20 entries were downloaded; with
				// only 4 entries the loop simply ends after 4.
				if(counter == 10)
					break;
			}
		} else if (lbName.Equals ("ForestCamp")) {
			// ID is LB_FOREST
			xenoLeaderboardEntries[LB_FOREST] = m_SteamLeaderboardEntries;
			// SetText
			LeaderboardEntry_t[] LeaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];
			for (int index = 0; index < pCallback.m_cEntryCount; index++)
			{
				LeaderboardEntry_t LeaderboardEntry;
				bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
				if(success)
				{
					LeaderboardEntries[index] = LeaderboardEntry;
				}
				else
				{
					
				}
			}
			scorePanels[LB_FOREST].GetComponent<Text>().text = string.Empty;
			//top 10
			int counter = 0;
			foreach(LeaderboardEntry_t leaderboardEntry in LeaderboardEntries)
			{
				scorePanels[LB_FOREST].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + "\n";
				counter++;
				if(counter == 10)
					break;
			}
		} else if (lbName.Equals ("EndlessCity")) {
			// ID is LB_CITY
			xenoLeaderboardEntries[LB_CITY] = m_SteamLeaderboardEntries;
			// SetText
			LeaderboardEntry_t[] LeaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];
			for (int index = 0; index < pCallback.m_cEntryCount; index++)
			{
				LeaderboardEntry_t LeaderboardEntry;
				bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
				if(success)
				{
					LeaderboardEntries[index] = LeaderboardEntry;
				}
				else
				{
					
				}
			}
			scorePanels[LB_CITY].GetComponent<Text>().text = string.Empty;
			//top 10
			int counter = 0;
			foreach(LeaderboardEntry_t leaderboardEntry in LeaderboardEntries)
			{
				scorePanels[LB_CITY].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + "\n";
				counter++;
				if(counter == 10)
					break;
			}
		} else if (lbName.Equals ("Carnival")) {
			// ID is LB_CARNIVAL
			xenoLeaderboardEntries[LB_CARNIVAL] = m_SteamLeaderboardEntries;
			// SetText
			
			LeaderboardEntry_t[] LeaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];
			for (int index = 0; index < pCallback.m_cEntryCount; index++)
			{
				LeaderboardEntry_t LeaderboardEntry;
				bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
				if(success)
				{
					LeaderboardEntries[index] = LeaderboardEntry;
				}
				else
				{
					
				}
			}
			scorePanels[LB_CARNIVAL].GetComponent<Text>().text = string.Empty;
			//top 10
			int counter = 0;
			foreach(LeaderboardEntry_t leaderboardEntry in LeaderboardEntries)
			{
				scorePanels[LB_CARNIVAL].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + "\n";
				counter++;
				if(counter == 10)
					break;
			}
		} else if (lbName.Equals ("AlienShip")) {
			// ID is LB_ALIEN
			xenoLeaderboardEntries[LB_ALIEN] = m_SteamLeaderboardEntries;
			// SetText
			
			LeaderboardEntry_t[] LeaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];
			for (int index = 0; index < pCallback.m_cEntryCount; index++)
			{
				LeaderboardEntry_t LeaderboardEntry;
				bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
				if(success)
				{
					LeaderboardEntries[index] = LeaderboardEntry;
				}
				else
				{
					
				}
			}
			scorePanels[LB_ALIEN].GetComponent<Text>().text = string.Empty;
			//top 10
			int counter = 0;
			foreach(LeaderboardEntry_t leaderboardEntry in LeaderboardEntries)
			{
				scorePanels[LB_ALIEN].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + "\n";
				counter++;
				if(counter == 10)
					break;
			}
		} else {
			// Not sure which it is!
		}
		
		// Any entries slot still at zero sends the loop on; once this board's slot is set, the
		// next DownloadAllLeaderboardEntries moves to the next board in LB_ order.
		foreach(SteamLeaderboardEntries_t xenoBoard in xenoLeaderboardEntries)
		{
			if(xenoBoard == new SteamLeaderboardEntries_t (0))
			{
				initialLeaderboardEntriesDownloaded = false;
			}
		}
		if(!initialLeaderboardEntriesDownloaded)
		{
			// Name-based Invoke like the find retry; the friends callback schedules the same call,
			// so one round can queue it twice.
			Invoke("DownloadAllLeaderboardEntries", 0.1f);
		}
	}

	/// <summary>
	/// Handles the friends list for one board: writes every friend entry to the friend panel and,
	/// for the local user, records the score and appends a line to the global panel.
	/// </summary>
	private void OnFriendLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
	{
		// loops until we have all our boards
		initialLeaderboardEntriesDownloaded = true;
		
		// This callback never writes xenoLeaderboardEntries, so only the global callback can
		// finish the download loop.
		m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;
		
		string lbName = SteamUserStats.GetLeaderboardName (pCallback.m_hSteamLeaderboard);
		if (lbName.Equals ("Graveyard")) {
			// get our entries
			LeaderboardEntry_t[] LeaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];
			for (int index = 0; index < pCallback.m_cEntryCount; index++)
			{
				LeaderboardEntry_t LeaderboardEntry;
				bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
				if(success)
				{
					LeaderboardEntries[index] = LeaderboardEntry;
				}
				else
				{
					
				}
			}
			// Unlike the global panel, no 10-line cap applies here; every friend entry is written.
			friendScorePanels[LB_GRAVE].GetComponent<Text>().text = string.Empty;
			// get all friend scores
			foreach(LeaderboardEntry_t leaderboardEntry in LeaderboardEntries)
			{
				friendScorePanels[LB_GRAVE].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + "\n";
				// The friends list includes the local user, which is how the player's own rank and
				// score are found.
				if(leaderboardEntry.m_steamIDUser == SteamUser.GetSteamID())
				{
					// This is the only place personalHighscore is written, so getHighscore
					// reflects the last friends download and not later uploads.
					personalHighscore[LB_GRAVE] = leaderboardEntry.m_nScore;
					// Appended below the top 10 after an ellipsis line and without a trailing
					// newline; the global panel reset drops it if that callback lands later.
					scorePanels[LB_GRAVE].GetComponent<Text>().text += "...\n";
					scorePanels[LB_GRAVE].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
				}
			}
		} else if (lbName.Equals ("ForestCamp")) {
			// Same steps as the Graveyard branch, using the LB_FOREST panels and high-score slot.
			LeaderboardEntry_t[] LeaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];
			for (int index = 0; index < pCallback.m_cEntryCount; index++)
			{
				LeaderboardEntry_t LeaderboardEntry;
				bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
				if(success)
				{
					LeaderboardEntries[index] = LeaderboardEntry;
				}
				else
				{
					
				}
			}
			friendScorePanels[LB_FOREST].GetComponent<Text>().text = string.Empty;
			foreach (LeaderboardEntry_t leaderboardEntry in LeaderboardEntries) {
				friendScorePanels[LB_FOREST].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + "\n";
				if(leaderboardEntry.m_steamIDUser == SteamUser.GetSteamID())
				{
					personalHighscore[LB_FOREST] = leaderboardEntry.m_nScore;
					scorePanels[LB_FOREST].GetComponent<Text>().text += "...\n";
					scorePanels[LB_FOREST].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
				}
			}
		} else if (lbName.Equals ("EndlessCity")) {
			// Same steps as the Graveyard branch, using the LB_CITY panels and high-score slot.
			LeaderboardEntry_t[] LeaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];
			for (int index = 0; index < pCallback.m_cEntryCount; index++)
			{
				LeaderboardEntry_t LeaderboardEntry;
				bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
				if(success)
				{
					LeaderboardEntries[index] = LeaderboardEntry;
				}
				else
				{
					
				}
			}
			friendScorePanels[LB_CITY].GetComponent<Text>().text = string.Empty;
			foreach (LeaderboardEntry_t leaderboardEntry in LeaderboardEntries) {
				friendScorePanels[LB_CITY].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + "\n";
				if(leaderboardEntry.m_steamIDUser == SteamUser.GetSteamID())
				{
					personalHighscore[LB_CITY] = leaderboardEntry.m_nScore;
					scorePanels[LB_CITY].GetComponent<Text>().text += "...\n";
					scorePanels[LB_CITY].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
				}
			}
		} else if (lbName.Equals ("Carnival")) {
			// Same steps as the Graveyard branch, using the LB_CARNIVAL panels and high-score
			// slot.
			LeaderboardEntry_t[] LeaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];
			for (int index = 0; index < pCallback.m_cEntryCount; index++)
			{
				LeaderboardEntry_t LeaderboardEntry;
				bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
				if(success)
				{
					LeaderboardEntries[index] = LeaderboardEntry;
				}
				else
				{
					
				}
			}
			friendScorePanels[LB_CARNIVAL].GetComponent<Text>().text = string.Empty;
			foreach (LeaderboardEntry_t leaderboardEntry in LeaderboardEntries) {
				friendScorePanels[LB_CARNIVAL].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + "\n";
				if(leaderboardEntry.m_steamIDUser == SteamUser.GetSteamID())
				{
					personalHighscore[LB_CARNIVAL] = leaderboardEntry.m_nScore;
					scorePanels[LB_CARNIVAL].GetComponent<Text>().text += "...\n";
					scorePanels[LB_CARNIVAL].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
				}
			}
		} else if (lbName.Equals ("AlienShip")) {
			// Same steps as the Graveyard branch, using the LB_ALIEN panels and high-score slot.
			LeaderboardEntry_t[] LeaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];
			for (int index = 0; index < pCallback.m_cEntryCount; index++)
			{
				LeaderboardEntry_t LeaderboardEntry;
				bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, index, out LeaderboardEntry, null, 0);
				if(success)
				{
					LeaderboardEntries[index] = LeaderboardEntry;
				}
				else
				{
					
				}
			}
			friendScorePanels[LB_ALIEN].GetComponent<Text>().text = string.Empty;
			foreach (LeaderboardEntry_t leaderboardEntry in LeaderboardEntries) {
				friendScorePanels[LB_ALIEN].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser) + "\n";
				if(leaderboardEntry.m_steamIDUser == SteamUser.GetSteamID())
				{
					personalHighscore[LB_ALIEN] = leaderboardEntry.m_nScore;
					scorePanels[LB_ALIEN].GetComponent<Text>().text += "...\n";
					scorePanels[LB_ALIEN].GetComponent<Text>().text += leaderboardEntry.m_nGlobalRank + ". " + leaderboardEntry.m_nScore + " " + SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
				}
			}
		} else {
			
		}
		
		// The same completion check as the global callback, so whichever download result lands can
		// keep the loop going while any board's global entries are missing.
		foreach(SteamLeaderboardEntries_t xenoBoard in xenoLeaderboardEntries)
		{
			if(xenoBoard == new SteamLeaderboardEntries_t (0))
			{
				initialLeaderboardEntriesDownloaded = false;
			}
		}
		if(!initialLeaderboardEntriesDownloaded)
		{
			Invoke("DownloadAllLeaderboardEntries", 0.1f);
		}
	}

	/// <summary>
	/// Upload results are not read; no panel or high score changes until the next download.
	/// </summary>
	private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
	{
	}

	private void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t pCallback, bool bIOFailure)
	{
	}

	private void OnUserStatsUnloaded(UserStatsUnloaded_t pCallback)
	{
	}
	
	private void OnUserAchievementIconFetched(UserAchievementIconFetched_t pCallback)
	{
	}
	
	/// <summary>
	/// Receives the result of the debug percentage request; nothing is read here.
	/// </summary>
	private void OnGlobalAchievementPercentagesReady(GlobalAchievementPercentagesReady_t pCallback, bool bIOFailure)
	{
	}

	private void OnLeaderboardUGCSet(LeaderboardUGCSet_t pCallback, bool bIOFailure)
	{
	}

	/// <summary>
	/// Receives the result of the debug global stats request; nothing is read here.
	/// </summary>
	private void OnGlobalStatsReceived(GlobalStatsReceived_t pCallback, bool bIOFailure)
	{
	}
}
