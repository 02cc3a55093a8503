// The Database helpers and the Database_Sample scene, and the per-world maxima they read.
using System.IO;
using UnityEngine;
using Xunit;

public class DatabaseTests : GameTest
{
	/// <summary>
	/// An empty behaviour used only to run the MoveDBToPersistentPath coroutine before any scene
	/// has started.
	/// </summary>
	class CoroutineRunner : MonoBehaviour { }

	[Fact]
	public void HelpersReadCountUpdateAndDeleteRecords ()
	{
		StartGame();
		// The apostrophe in the value must come back unchanged after the write and the read.
		Assert.True(Database.SetSettingsValue("DB_VER", "it's"));
		Assert.Equal("it's", Database.GetSettingsValue("DB_VER"));

		// 4 × 3 × 7 = 84 rows plus 3 × 9 = 27 gives 111 in all, and quiz type 5 holds 9 of them.
		Assert.Equal(4 * 3 * 7 + 3 * 9, Database.GetReocrdCount("tLevelLock"));
		Assert.Equal(Database.GetReocrdCount("tStandards"), Database.GetAllRecords("tStandards").Rows.Count);
		Assert.Equal(9, Database.GetRecordBy("tLevelLock", "nQuizTypeId", "5", dt => dt.Rows.Count));
		// Sorted DESC by ixLevelId, the first row of quiz type 1 is its highest level, 7.
		Assert.Equal(7, Database.GetOrderedRecordBy("tLevelLock", "nQuizTypeId", "1", "ixLevelId", "DESC", dt => (int)dt.Rows[0]["ixLevelId"]));

		// The id helpers address rows by an id column, which no table of the game has: a table of the caller's.
		Database.ExecuteNonQuery("CREATE TABLE tNotes (id INTEGER PRIMARY KEY, note TEXT)");
		Database.ExecuteNonQuery("INSERT INTO tNotes (note) VALUES ('a')");
		Database.ExecuteNonQuery("INSERT INTO tNotes (note) VALUES ('b')");
		// The new table's ids start at 1, so the second insert is id 2.
		int id = Database.LastInsertId;
		Assert.Equal(2, id);
		Assert.True(Database.UpdateRecord("tNotes", "note", "'c'", id));
		Assert.Equal("c", Database.GetRecordById("tNotes", id, dt => (string)dt.Rows[0]["note"]));
		Assert.True(Database.DeleteRecord("tNotes", id));
		// Deleting or updating a row that is already gone returns false, and only row 'a' is left.
		Assert.False(Database.DeleteRecord("tNotes", id));
		Assert.False(Database.UpdateRecord("tNotes", "note", "'d'", id));
		Assert.Equal(1, Database.GetReocrdCount("tNotes"));

		Database.Delete();
		Assert.False(File.Exists(Path.Combine(DataDir, "MathVsZombiesDB.db")));
	}

	[Fact]
	public void BundledCopyOverwritesTheSavedFileAndTheSampleSceneUpgradesIt ()
	{
		string saved = Path.Combine(DataDir, "MathVsZombiesDB.db");
		// Junk in the saved file does not stop the copy: after 0.1 s of coroutine the file holds
		// exactly the bundled bytes.
		File.WriteAllText(saved, "not a database");
		Scenes.RegisterAll();
		CoroutineRunner runner = new GameObject("Runner").AddComponent<CoroutineRunner>();
		runner.StartCoroutine(Database.MoveDBToPersistentPath());
		Engine.Run(0.1f);
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "MathVsZombiesDB.db")), File.ReadAllBytes(saved));

		Host.Start("DatabaseSample");
		Assert.Equal(2.9f, Database.GetCurrentSchemaVersion());
		Assert.Equal(4 * 3 * 7 + 3 * 9, Database.GetReocrdCount("tLevelLock"));
	}

	[Fact]
	public void InMemoryDatabaseComesFromTheResourceAndLeavesNoFile ()
	{
		Database.CreateInMemoryDB();
		Assert.True(Database.MigrateSchemaToLatest());
		Assert.Equal(2.9f, Database.GetCurrentSchemaVersion());
		Assert.Equal(0, Database.GetReocrdCount("tStatsPerTest"));
		Assert.False(File.Exists(Path.Combine(DataDir, "MathVsZombiesDB.db")));
	}

	[Fact]
	public void LevelsAndStarsAreTheMaximaPerWorldDifficultyAndLevel ()
	{
		StartGame();
		// The columns are world, level, difficulty and stars; world 1, level 5, difficulty 1
		// appears twice, with 1 and 3 stars.
		Database.ExecuteNonQuery("INSERT INTO tStatsPerTest (nWorldId, nLevelId, nDifficultyType, nStars) VALUES "
			+ "(1, 3, 1, 2), (1, 5, 1, 1), (1, 5, 1, 3), (1, 2, 3, 0), (2, 7, 2, 3), (5, 9, 1, 3)");

		var levels = Database.MigrateDataBase();
		// World 5 is not a key. Each array holds the highest level for difficulties 1 to 3, so
		// world 1 gets max(3, 5, 5) = 5, then 0, then 2.
		Assert.Equal(new[] { 1, 2, 3, 4 }, levels.Keys);
		Assert.Equal(new[] { 5, 0, 2 }, levels[1]);
		Assert.Equal(new[] { 0, 7, 0 }, levels[2]);
		Assert.Equal(new[] { 0, 0, 0 }, levels[4]);

		var stars = Database.GetStarsForLevel();
		// Keys are world, difficulty and level digits, 4 × 3 × 7 = 84 in all. "115" keeps the
		// larger of 1 and 3 stars, "132" keeps a stored 0, and "111" has no row and reads -1.
		Assert.Equal(84, stars.Count);
		Assert.Equal(3, stars["115"]);
		Assert.Equal(2, stars["113"]);
		Assert.Equal(0, stars["132"]);
		Assert.Equal(-1, stars["111"]);
		Assert.Equal(3, stars["227"]);
	}
}
