// The title screen through the host, and the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	/// <summary>
	/// Returns the first column of the first row as an int. A null result counts as 0 under
	/// Convert.ToInt32.
	/// </summary>
	static int Count (string sql) { return System.Convert.ToInt32(Database.ExecuteScalar(sql)); }

	[Fact]
	public void StartCopiesAndUpgradesTheDatabaseOnceAndPlaysMusic ()
	{
		StartGame();
		// The first start copies the database into DataDir, upgrades it to schema 2.9 and sets
		// isMigrateToLatestDone.
		Assert.True(File.Exists(Path.Combine(DataDir, "MathVsZombiesDB.db")));
		Assert.Equal(2.9f, Database.GetCurrentSchemaVersion());
		Assert.True(Settings.get().isMigrateToLatestDone);
		Assert.NotNull(GameObject.Find("GameManager"));
		Assert.NotNull(FlurrySessionManager.instance);
		Assert.Equal(Loop_BG_Sound_Manager.PLAY_LIST.BG_SOUND, GameObject.Find("LoopBGSoundManager").GetComponent<Loop_BG_Sound_Manager>().currentItem);

		// The next start keeps the saved database: only the upgrade runs.
		DataBaseModel.getInstance().unLockNextLevel(2, 1, 1);
		StartGame();
		Assert.True(DataBaseModel.getInstance().isLevelUnLockedForLevel(2, 1, 1));
		// A second start must leave exactly one object tagged FlurrySessionManager, not add
		// another.
		Assert.Single(GameObject.FindGameObjectsWithTag("FlurrySessionManager"));
	}

	[Fact]
	public void SettingsTogglesShowTakeEffectAndAreKept ()
	{
		StartGame();
		Run("tap SettingsButton");
		Assert.Equal("ON", LabelText("MusicButtonLabel"));
		Run("tap MusicButton", "tap SoundFXButton");
		Assert.Equal("OFF", LabelText("MusicButtonLabel"));
		Assert.Equal("OFF", LabelText("SoundFXButtonLabel"));
		// Turning music off stops the looping background source at once, not only the label.
		Assert.False(GameObject.Find("LoopBGSoundManager").GetComponent<AudioSource>().isPlaying);
		Run("tap DoneButton");
		Assert.Null(Active("SettingsContainer"));

		// After a restart, the saved OFF is read back: the label says so and the music stays
		// silent until toggled on again.
		StartGame();
		Run("tap SettingsButton");
		Assert.Equal("OFF", LabelText("MusicButtonLabel"));
		Assert.False(GameObject.Find("LoopBGSoundManager").GetComponent<AudioSource>().isPlaying);
		Run("tap MusicButton");
		Assert.True(GameObject.Find("LoopBGSoundManager").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ResetProgressAsksFirstAndNoLeavesAll ()
	{
		StartGame();
		DataBaseModel.getInstance().UnlockAllLevels();
		// Nonzero Count Yard counts are seeded, so a reset can be seen zeroing them.
		Database.ExecuteNonQuery("UPDATE tCountyard SET nTotalCount = 3, nCorrectCount = 2");
		Run("tap SettingsButton", "tap ResetButton");
		Assert.NotNull(Active("ResetAlert"));
		// While the reset alert is up, DoneButton is hidden.
		Assert.Null(Active("DoneButton"));
		Run("tap NoButton");
		// No changes nothing: every level is still unlocked.
		Assert.Equal(0, Count("SELECT COUNT(*) FROM tLevelLock WHERE isUnLocked = 0"));

		Run("tap ResetButton", "tap YesButton");
		Assert.NotNull(Active("DoneButton"));
		// Yes relocks all but 4 + 3 = 7 rows. Those include world 6 level 1 on easy but not world
		// 1 level 1 on medium.
		Assert.Equal(4 + 3, Count("SELECT COUNT(*) FROM tLevelLock WHERE isUnLocked = 1"));
		Assert.True(DataBaseModel.getInstance().isLevelUnLockedForLevel(1, 6, 1));
		Assert.False(DataBaseModel.getInstance().isLevelUnLockedForLevel(1, 1, 2));
		Assert.Equal(0, Count("SELECT SUM(nTotalCount) FROM tCountyard"));
	}

	[Fact]
	public void UnlockAllLevelsButtonUnlocksEveryLevel ()
	{
		StartGame();
		Run("tap UnlockAllLevelsButton");
		// The title's unlock button leaves no locked row in tLevelLock.
		Assert.Equal(0, Count("SELECT COUNT(*) FROM tLevelLock WHERE isUnLocked = 0"));
	}

	[Fact]
	public void RestorePurchasesNeedsTheNetworkThenWaitsAndCompletes ()
	{
		StartGame();
		Run("tap SettingsButton");
		// Offline, restoring shows the connection alert and opens no progress dialog.
		Application.internetReachability = NetworkReachability.NotReachable;
		Run("tap RestoreButton");
		Assert.Equal("Please check the internet connection and try again.", Etcetera.LastAlertMessage);
		Assert.False(Etcetera.ProgressDialogOpen);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Online, the progress dialog opens and the completion alert shows at once. The dialog is
		// closed within 4.5 s, and UnlockAllWorlds stays false.
		Run("tap RestoreButton");
		Assert.True(Etcetera.ProgressDialogOpen);
		Assert.Equal("Restore purchase completed.", Etcetera.LastAlertMessage);
		Run("wait 4.5");
		Assert.False(Etcetera.ProgressDialogOpen);
		Assert.False(Settings.get().UnlockAllWorlds);
	}

	[Fact]
	public void ReportButtonWithoutThePurchaseOffersItAndBuyingIsUnpaid ()
	{
		StartGame();
		Run("tap ReportButton");
		Assert.Equal("Unlock ($ 0.99)", LabelText("BuyButtonLabel"));
		// SucceedPurchases is false by default here, so buying reports failure and closes the
		// popup without unlocking.
		Run("tap BuyButton");
		Assert.Equal("Purchase was unsuccessful!", Etcetera.LastAlertMessage);
		Assert.False(Settings.get().UnlockAllWorlds);
		Assert.Null(Active("PurchaseAlertView"));

		Run("tap ReportButton", "tap CloseButton");
		Assert.Null(Active("PurchaseAlertView"));
		Assert.Equal("SplashScreen", Application.loadedLevelName);
	}

	[Fact]
	public void APaidPurchaseUnlocksTheReports ()
	{
		StartGame();
		June.Payments.PurchaseManager.Instance.SucceedPurchases = true;
		Run("tap ReportButton", "tap BuyButton");
		Assert.Equal("Purchase was successful!", Etcetera.LastAlertMessage);
		Assert.True(Settings.get().UnlockAllWorlds);
		// Once unlocked, ReportButton logs an event starting with REPORT_BUTTON_TAP and loads
		// ReportScreen within 0.2 s.
		Run("tap ReportButton", "wait 0.2");
		Assert.Contains(FlurryAndroid.Events, e => e.StartsWith("REPORT_BUTTON_TAP"));
		Assert.Equal("ReportScreen", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyClosesTheOpenLayerElseAsksToQuit ()
	{
		StartGame();
		// Escape closes the topmost layer first (reset alert, then settings, then the report
		// popup). Only with nothing open does it ask to quit, and only Yes quits.
		Run("tap SettingsButton", "tap ResetButton", "key Escape");
		Assert.Null(Active("ResetAlert"));
		Assert.NotNull(Active("SettingsContainer"));
		Run("key Escape");
		Assert.Null(Active("SettingsContainer"));
		Run("tap ReportButton", "key Escape");
		Assert.Null(Active("PurchaseAlertView"));
		Run("key Escape", "alert No");
		Assert.False(Engine.QuitRequested);
		Run("key Escape", "alert Yes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void PlayGoesThroughTheLoadingSceneAndLogsItsEvent ()
	{
		StartGame();
		Run("tap PlayButton");
		// Frame by frame: the loading scene comes between the title and the world screen.
		System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
		// The loop stops after 10 steps of 0.01 s, so a load that never arrives fails the test
		// instead of hanging. The scene name is recorded after each step.
		while (seen.Count < 10 && Application.loadedLevelName != "WorldSceen") { Run("wait 0.01"); seen.Add(Application.loadedLevelName); }
		Assert.Contains("LoadingScene", seen);
		Assert.Equal("WorldSceen", Application.loadedLevelName);
		Assert.Contains("MvZ_PLAY", FlurryAndroid.Events);
	}

	[Fact]
	public void AnalyticsEventsCarryTheirParameters ()
	{
		StartGame();
		GameEvents.logFlurryEventWithParams("MvZ_LEVEL_START", new System.Collections.Generic.Dictionary<string, string> { { "world_id", "2" } });
		// An event logged with parameters is recorded as its name followed by {key=value}.
		Assert.Contains("MvZ_LEVEL_START {world_id=2}", FlurryAndroid.Events);
		// Two pairs join as key:value separated by ';', giving "world_id:2;level_id:5".
		Assert.Equal("world_id:2;level_id:5", GameEvents.flurryParamStringForDict(new System.Collections.Generic.Dictionary<string, string> { { "world_id", "2" }, { "level_id", "5" } }));
	}

	[Fact]
	public void UpgradeStepsFollowTheListedVersions ()
	{
		StartGame();
		// From 0 the next schema is 2.8, then 2.9, and 2.9, the latest, maps to itself. Migrating
		// when already at 2.9 still returns true.
		Assert.Equal(2.8f, Database.GetNextSchemaVersion(0));
		Assert.Equal(2.9f, Database.GetNextSchemaVersion(2.8f));
		Assert.Equal(2.9f, Database.GetNextSchemaVersion(2.9f));
		Assert.True(Database.MigrateSchemaToLatest());
		Assert.Equal(2.9f, Database.GetCurrentSchemaVersion());
		// An unknown settings key reads as null until it is set.
		Assert.Null(Database.GetSettingsValue("NO_SUCH_KEY"));
		Assert.True(Database.SetSettingsValue("NO_SUCH_KEY", "1"));
		Assert.Equal("1", Database.GetSettingsValue("NO_SUCH_KEY"));
	}

	[Fact]
	public void TheSqliteWrapperGivesIntsStringsAndNulls ()
	{
		StartGame();
		DataTable t = Database.ExecuteReader("SELECT 7, 'seven', NULL");
		// Integer columns come back as int, and SQL NULL as a C# null.
		Assert.IsType<int>(t.Rows[0][0]);
		Assert.Equal("seven", (string)t.Rows[0][1]);
		Assert.Null(t.Rows[0][2]);
	}

	[Fact]
	public void MessengerCleanupDropsEarlierListeners ()
	{
		// No StartGame is called here: Messenger is tested on its own. Cleanup drops the listener,
		// so only the first broadcast counts.
		int calls = 0;
		Messenger.AddListener("TEST_EVENT", () => calls++);
		Messenger.Broadcast("TEST_EVENT");
		Messenger.Cleanup();
		Messenger.Broadcast("TEST_EVENT");
		Assert.Equal(1, calls);
	}
}
