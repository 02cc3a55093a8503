/*
 * Wraps one shared SQLite connection to a database file under the app's persistent data path.
 * Callers build queries with GetCommand, and the Execute helpers open the connection on first use,
 * log the SQL and run the query under a lock on that connection, passing the raw result to a
 * caller-supplied converter or handler. On top of these sit a key/value settings table, a version
 * check that runs script resources in ascending version order, progress queries over
 * tStatsPerTest, and record helpers that splice names and values into SQL text. Delete removes the
 * file and clears the cached connection; MoveDBToPersistentPath and CreateInMemoryDB supply the
 * data from bundled copies.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;

public static class Database
{
    /// <summary>
    /// Settings are free-form string pairs; SetSettingsValue creates this table on demand if it is
    /// missing.
    /// </summary>
    private static readonly string DB_SETTINGS_TABLE_NAME = "tSettings";
    private static readonly string DB_SETTINGS_CREATE_SQL = "CREATE TABLE " + DB_SETTINGS_TABLE_NAME + " ('key' VARCHAR NOT NULL, 'value' VARCHAR NOT NULL)";

    /// <summary>
    /// Each entry maps a schema version to the resource name of its migration script;
    /// GetNextSchemaVersion scans in list order, so entries must stay in ascending version order.
    /// </summary>
    private static List<KeyValuePair<float, string>> DB_VERSIONS = new List<KeyValuePair<float, string>>()
    {
        new KeyValuePair<float, string>(2.8f, "data2.8" ),
        new KeyValuePair<float, string>(2.9f, "data2.9" )
    };

    
    /// <summary>
    /// Migration target. With the list ending at 2.9, a database at version 0 runs the 2.8 and 2.9
    /// steps and then stops, because no listed step is above 2.9.
    /// </summary>
    public static float DB_VERSION_LATEST = 3;
    /// <summary>
    /// The leading slash lets this be appended directly to a directory path.
    /// </summary>
    public static string FILE_NAME = "/MathVsZombiesDB.db";


    private static readonly string DB_VERSION_SETTING_KEY = "DB_VER";

    /// <summary>
    /// Holds a file path rather than a connection string; GetConnection and Delete recompute it
    /// before each use.
    /// </summary>
    private static string DB_CONNECTION_STRING = (Application.persistentDataPath + FILE_NAME);


    /// <summary>
    /// The single cached connection shared by every call; it stays null until GetConnection or
    /// CreateInMemoryDB sets it.
    /// </summary>
    private static SQLiteDB _database = null;

    /// <summary>
    /// Only Delete takes this lock; query execution locks the connection object instead.
    /// </summary>
    private static object _DbDeleteMutex = new object();



    public static int LastInsertId
    {
        get
        {
            // Yields 0 when no connection has been created yet.
            return _database != null ? (int)_database.LastInsertRowId() : 0;
        }
    }

    public static void Delete()
    {
        lock (_DbDeleteMutex)
        { // This ensures it is Thread Safe
            // Closes first so the file is not held open while it is deleted.
            if (_database != null && _database.IsOpen)
            {
                _database.Close();
            }

            DB_CONNECTION_STRING = (Application.persistentDataPath + FILE_NAME);
            if (File.Exists(DB_CONNECTION_STRING))
            {
                File.Delete(DB_CONNECTION_STRING);
            }

            // Clearing the cache makes the next GetConnection build a new SQLiteDB for the
            // recreated path.
            _database = null;
        }
    }

    private static SQLiteDB GetConnection()
    {
        DB_CONNECTION_STRING = (Application.persistentDataPath + FILE_NAME);
        return GetConnection(DB_CONNECTION_STRING);
    }

    /// <summary>
    /// The path is used only when nothing is cached; once _database exists, every argument is
    /// ignored, including after CreateInMemoryDB.
    /// </summary>
    private static SQLiteDB GetConnection(string connectionString)
    {
        if (_database == null)
        {
            _database = new SQLiteDB(connectionString);
        }

        return _database;
    }

    /// <summary>
    /// Each call wraps the shared connection in a new query object; the string overloads below
    /// dispose theirs with using.
    /// </summary>
    public static SQLiteQuery GetCommand()
    {
        return new SQLiteQuery(GetConnection());
    }

    public static SQLiteQuery GetCommand(string sql)
    {
        return new SQLiteQuery(GetConnection(), sql);
    }


    /// <summary>
    /// Every Execute helper funnels through here. The connection is opened lazily, and the handler
    /// runs inside the lock, so any reading of results happens while the lock is held.
    /// </summary>
    public static TResult ExecuteCommand<TResult>(SQLiteQuery cmd, Func<SQLiteQuery, TResult> handler)
    {
        if (!cmd.Connection.IsOpen)
        {
            Util.Log("[Database] Opening Connection - " + cmd.Connection.ConnectionString);
            cmd.Connection.Open();
        }
        lock (cmd.Connection)
        { // This ensures it is Thread Safe
            Util.Log("[Database] Executing \n" + cmd.CommandText);
            return handler(cmd);
        }
    }


    public static int ExecuteNonQuery(SQLiteQuery command)
    {
        // Returns the count of affected rows, which the update and delete helpers compare to 1.
        return ExecuteCommand<int>(command, cmd => { return cmd.ExecuteNonQuery(); });
    }

    public static int ExecuteNonQuery(string sql)
    {
        using (SQLiteQuery cmd = GetCommand(sql))
        {
            return ExecuteNonQuery(cmd);
        }
    }

    public static object ExecuteScalar(SQLiteQuery command)
    {
        return ExecuteCommand<object>(command, cmd => { return cmd.ExecuteScalar(); });
    }

    public static object ExecuteScalar(string sql)
    {
        using (SQLiteQuery cmd = GetCommand(sql))
        {
            return ExecuteScalar(cmd);
        }
    }

    /// <summary>
    /// The converter receives the raw scalar, which can be null when the query matches no row.
    /// </summary>
    public static TResult ExecuteScalar<TResult>(string sql, Converter<object, TResult> converter)
    {
        using (SQLiteQuery cmd = GetCommand(sql))
        {
            return converter(ExecuteScalar(cmd));
        }
    }


    /// <summary>
    /// The handler sees the DataTable inside the connection lock; the string overload without a
    /// handler returns the table unchanged.
    /// </summary>
    public static TResult ExecuteReader<TResult>(SQLiteQuery command, Func<DataTable, TResult> handler)
    {
        return ExecuteCommand<TResult>(command, cmd =>
        {
            DataTable reader = cmd.ExecuteReader();
            return handler(reader);
        });
    }

    public static TResult ExecuteReader<TResult>(string sql, Func<DataTable, TResult> handler)
    {
        using (SQLiteQuery cmd = GetCommand(sql))
        {
            return ExecuteReader<TResult>(cmd, handler);
        }
    }

    public static DataTable ExecuteReader(string sql)
    {
        return ExecuteReader(sql, dt => { return dt; });
    }

    /// <summary>
    /// Runs multi-statement text; ExecuteScriptFromResource treats a result above 0 as success.
    /// </summary>
    public static int ExecuteScript(SQLiteQuery command)
    {
        return ExecuteCommand<int>(command, cmd => { return cmd.ExecuteScript(); });
    }

    public static int ExecuteScript(string sql)
    {
        Util.Log("QUERY" + sql);
        using (SQLiteQuery cmd = GetCommand(sql))
        {
            return ExecuteScript(cmd);
        }
    }

    /// <summary>
    /// Doubles single quotes so text can sit inside a '...' literal, for example it's becomes
    /// it''s; null stays null.
    /// </summary>
    private static string EscapeSqlLiteral(string text)
    {
        return text == null ? null : text.Replace("'", "''");
    }

    private static bool IsSettingsTablePresent()
    {
        return CheckIfTableExists(DB_SETTINGS_TABLE_NAME);
    }

    public static bool CreateSettingsTable()
    {
        ExecuteNonQuery(DB_SETTINGS_CREATE_SQL);
        return IsSettingsTablePresent();
    }

    public static string GetSettingsValue(string key)
    {
        // Returns null when no row matches the key.
        string sql = string.Format("SELECT value FROM {0} WHERE key = '{1}'", DB_SETTINGS_TABLE_NAME, EscapeSqlLiteral(key));
        return ExecuteScalar(sql, obj => { return obj != null ? obj.ToString() : null; });
    }

    public static bool SetSettingsValue(string key, string value)
    {
        // On a fresh database the table must exist before the update below can run.
        if (!IsSettingsTablePresent())
        {
            CreateSettingsTable();
        }
        // Updates the key's row; a key with no row yet gets one inserted.
        if (1 == ExecuteNonQuery(string.Format("UPDATE {0} SET value ='{1}' WHERE key = '{2}'", DB_SETTINGS_TABLE_NAME, EscapeSqlLiteral(value), EscapeSqlLiteral(key))))
        {
            // Only a count of exactly 1 returns here; zero matching rows, or more than one, falls
            // through to the insert.
            return true;
        }
        // Placeholders ?1 and ?2 are filled in Bind call order, so the key must be bound before
        // the value.
        using (SQLiteQuery cmd = GetCommand("INSERT INTO " + DB_SETTINGS_TABLE_NAME + " (key, value) VALUES (?1, ?2)"))
        {
            cmd.Bind(key);
            cmd.Bind(value);
            return 1 == ExecuteNonQuery(cmd);
        }
    }

    public static float GetCurrentSchemaVersion()
    {
        string settingsValue = null;
        // Any failure, such as a missing settings table on a new database, reads as version 0.
        try
        {
            settingsValue = GetSettingsValue(DB_VERSION_SETTING_KEY);
        }
        catch
        {
            settingsValue = null;
        }
        Util.Log("Settings Version ::" + settingsValue);
        // 0 means no version is recorded.
        return settingsValue != null ? float.Parse(settingsValue) : 0;
    }

    public static bool IsSchemaUpToDate()
    {
        // Exact float comparison against the target version.
        return (GetCurrentSchemaVersion() == DB_VERSION_LATEST);
    }

    public static bool MigrateSchemaToVersion(float versionNo)
    {
        // MigrateSchemaToLatest passes only versions taken from DB_VERSIONS, so a matching entry
        // is found.
        KeyValuePair<float, string> migrationScript = Util.FirstOrDefault<KeyValuePair<float, string>>(DB_VERSIONS, kv => { return kv.Key == versionNo; });
        return ExecuteScriptFromResource(migrationScript.Value);
    }

    public static bool ExecuteScriptFromResource(string resourceName)
    {
        // A resource that yields no text counts as success; the progress dialog is hidden in both
        // cases.
        bool scriptStatus = true;
        string scriptText = Util.ReadTextFromResource(resourceName);
        if (scriptText != null)
        {
            scriptStatus = ExecuteScript(scriptText) > 0;
        }
        Etcetera.HideProgressDialog();
        return scriptStatus;
    }


    /// <summary>
    /// For worlds 1 to 4, lists the highest nLevelId recorded for difficulties 1, 2 and 3, with 0
    /// where none exists. Cross-joining three single-row aggregates gives exactly one row. Any
    /// failed query returns null, discarding worlds already read.
    /// </summary>
    public static Dictionary<int, List<int>> MigrateDataBase()
    {
        Dictionary<int, List<int>> levelsPassed = new Dictionary<int, List<int>>();
        List<int> diffArr = new List<int>();
        for (int worldId = 1; worldId <= 4; worldId++)
        {
            string sql = " select case when t1.TotalLevelDifficulty1 is null then 0 else t1.TotalLevelDifficulty1 end as TotalLevelDifficulty1, "
                         + " case when t2.TotalLevelDifficulty2 is null then 0 else t2.TotalLevelDifficulty2 end as TotalLevelDifficulty2, "
                         + " case when t3.TotalLevelDifficulty3 is null then 0 else t3.TotalLevelDifficulty3 end as TotalLevelDifficulty3 "
                         + " from ( "
                         + " ( SELECT max(nLevelId) as TotalLevelDifficulty1 FROM tStatsPerTest where nDifficultyType = 1 and nWorldId = " + worldId + " ) as t1 "
                         + " join "
                         + " (SELECT max(nLevelId) as TotalLevelDifficulty2 FROM tStatsPerTest where nDifficultyType = 2  and nWorldId =  " + worldId + " ) as t2 "
                         + " join "
                         + " (SELECT max(nLevelId) as TotalLevelDifficulty3 FROM tStatsPerTest where nDifficultyType = 3  and nWorldId =  " + worldId + " ) as t3 "
                         + " )";
            try
            {
                diffArr = ExecuteReader(sql, convertIntArr);
                levelsPassed.Add(worldId, diffArr);
            }
            catch (Exception e)
            {
                Util.Log("[MigrateDataBase] : " + e.Message);
                return null;
            }
        }
        return levelsPassed;
    }

    /// <summary>
    /// Flattens the first three columns of every row; with MigrateDataBase's one-row query this
    /// gives three entries.
    /// </summary>
    public static List<int> convertIntArr(DataTable reader)
    {
        List<int> diff = new List<int>();
        foreach (DataRow row in reader.Rows)
        {
            diff.Add((int)row[0]);
            diff.Add((int)row[1]);
            diff.Add((int)row[2]);
        }
        return diff;
    }



    /// <summary>
    /// Runs 4 × 3 × Constants.kNumLevels single-row queries. Keys join world, difficulty and level,
    /// e.g. world 2, difficulty 3, level 5 gives "235"; values are the best nStars, or -1 if none
    /// recorded. Any failure returns null.
    /// </summary>
    public static Dictionary<string, int> GetStarsForLevel()
    {
        Dictionary<string, int> levelsPerStarsScore = new Dictionary<string, int>();

        for (int worldNumber = 1; worldNumber <= 4; worldNumber++)
        {
            for (int diff = 1; diff <= 3; diff++)
            {
                for (int levelNumber = 1; levelNumber <= Constants.kNumLevels; levelNumber++)
                {
                    string sql = "SELECT case when max(nStars) is null then -1 else max(nStars) end as MaxStars FROM tStatsPerTest where " +
                                 " nWorldId = " + worldNumber + " and nLevelId = " + levelNumber + " and nDifficultyType = " + diff;

                    try
                    {
                        int starsReceived = ExecuteReader(sql, convertInInt);
                        // The leading string.Empty makes + concatenate the numbers rather than add
                        // them.
                        levelsPerStarsScore.Add(string.Empty + worldNumber + string.Empty + diff + string.Empty + levelNumber, starsReceived);
                    }
                    catch (Exception e)
                    {
                        Util.Log("[GetStarsForLevel] : " + e.Message);
                        return null;
                    }
                }
            }
        }
        return levelsPerStarsScore;
    }

    /// <summary>
    /// Keeps the first column of the last row, and 0 when there are no rows.
    /// </summary>
    public static int convertInInt(DataTable reader)
    {
        int maxStars = 0;
        foreach (DataRow row in reader.Rows)
        {
            maxStars = (int)row[0];
        }
        return maxStars;
    }





    /// <summary>
    /// Migrates the database from its current version to latest version available
    /// </summary>
    /// <returns>true: if Migration successful | false: if Migration failed</returns>
    public static bool MigrateSchemaToLatest()
    {
        // Results are combined with non-short-circuit &, so later steps still run after a failed
        // one and the overall result stays false.
        bool migrationStatus = true;
        if (!IsSchemaUpToDate())
        {
            float currentVersion = GetCurrentSchemaVersion();
            while (currentVersion < DB_VERSION_LATEST)
            {
                float nextVersion = GetNextSchemaVersion(currentVersion);
                // GetNextSchemaVersion returns its input when no higher step exists; breaking here
                // stops the loop from repeating forever.
                if (nextVersion <= currentVersion)
                {
                    break;
                }
                migrationStatus = migrationStatus & MigrateSchemaToVersion(nextVersion);
                currentVersion = nextVersion;
                Etcetera.HideProgressDialog();
            }
        }
        return migrationStatus;
    }

    /// <summary>
    /// Returns the first listed version above the input, e.g. 2.8 gives 2.9, and returns the input
    /// itself when none is higher.
    /// </summary>
    public static float GetNextSchemaVersion(float currentVersion)
    {
        foreach (KeyValuePair<float, string> kv in DB_VERSIONS)
        {
            if (kv.Key > currentVersion)
            {
                return kv.Key;
            }
        }
        return currentVersion;
    }

    /// <summary>
    /// True only when the count is exactly 1.
    /// </summary>
    public static bool CheckIfTableExists(string tableName)
    {
        return ExecuteScalar<bool>
                (
                    "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name='" + EscapeSqlLiteral(tableName) + "'",
                    obj =>
                    {
                        int count;
                        if (obj != null && int.TryParse(obj.ToString(), out count))
                        {
                            return count == 1;
                        }
                        return false;
                    }
                );
    }

    public static DataTable GetAllRecords(string tableName)
    {
        return GetAllRecords(tableName, dt => { return dt; });
    }

    /// <summary>
    /// The table name goes into the SQL unquoted; Convert.ToInt32 converts the scalar count.
    /// </summary>
    public static int GetReocrdCount(string tableName)
    {
        return ExecuteScalar<int>("SELECT COUNT(*) FROM " + tableName, Convert.ToInt32);
    }

    public static TResult GetAllRecords<TResult>(string tableName, Func<DataTable, TResult> handler)
    {
        return ExecuteReader<TResult>("SELECT * FROM " + tableName, handler);
    }

    /// <summary>
    /// Assumes the table has an integer column named id.
    /// </summary>
    public static TResult GetRecordById<TResult>(string tableName, int id, Func<DataTable, TResult> handler)
    {
        return GetRecordBy<TResult>(tableName, "id", id.ToString(), handler);
    }

    /// <summary>
    /// All parts are inserted verbatim, so string values must already be quoted SQL literals.
    /// </summary>
    public static TResult GetRecordBy<TResult>(string tableName, string columnName, string columnValue, Func<DataTable, TResult> handler)
    {
        string sql = string.Format("SELECT * FROM {0} WHERE {1} = {2}", tableName, columnName, columnValue);
        return ExecuteReader<TResult>(sql, handler);
    }

    public static TResult GetOrderedRecordBy<TResult>(string tableName, string columnName, string columnValue, string orderByColumn, string orderDirection, Func<DataTable, TResult> handler)
    {
        string sql = string.Format("SELECT * FROM {0} WHERE {1} = {2} ORDER BY {3} {4}", tableName, columnName, columnValue, orderByColumn, orderDirection);
        return ExecuteReader<TResult>(sql, handler);
    }

    /// <summary>
    /// The new value is inserted verbatim as well; true only when exactly one row changed.
    /// </summary>
    public static bool UpdateRecord(string tableName, string updateColumnName, string updateColumnValue, int id)
    {
        return 1 == ExecuteNonQuery(string.Format("UPDATE {0} SET {1} = {2} WHERE id = {3}", tableName, updateColumnName, updateColumnValue, id));
    }

    public static bool DeleteRecord(string tableName, int id)
    {
        return 1 == ExecuteNonQuery("DELETE FROM " + tableName + " WHERE id = " + id);
    }

    /// <summary>
    /// Coroutine that must be started with StartCoroutine; WWW reads the bundled copy because
    /// streaming assets are not readable with File APIs on every platform.
    /// </summary>
    public static IEnumerator MoveDBToPersistentPath()
    {
        string filePath = Application.streamingAssetsPath + FILE_NAME;

        Util.Log("filePath" + filePath);

        WWW www = new WWW(filePath);
        yield return www;
        byte[] data = www.bytes;
        MoveDB(data);
    }

    /// <summary>
    /// Overwrites any existing file at the persistent path.
    /// </summary>
    static void MoveDB(byte[] data)
    {
        string path = Application.persistentDataPath + FILE_NAME;
        File.WriteAllBytes(path, data);
    }


    /// <summary>
    /// Works only when no connection is cached; afterwards GetConnection returns this in-memory
    /// database and the file path is ignored.
    /// </summary>
    public static void CreateInMemoryDB()
    {
        if (_database == null)
        {
            //create database in memory.
            byte[] data = Util.ReadBytesFromResource("database");
            MemoryStream DBInMemory = new MemoryStream(data);
            _database = new SQLiteDB();
            _database.OpenStream("MathVSZombie", DBInMemory);
        }
    }

}
