// Stands in for the Unity SQLite wrapper the game uses (SQLiteDB, SQLiteQuery, DataTable, DataRow).
// The work is handed to Microsoft.Data.Sqlite. These types sit in the global namespace so they win over System.Data's.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
	SqliteConnection connection;

	public string ConnectionString { get; private set; }

	public SQLiteDB() { }

	public SQLiteDB(string path)
	{
		// Pooling off: a pooled handle would keep a deleted database file alive.
		ConnectionString = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString();
	}

	public bool IsOpen { get { return connection != null && connection.State == System.Data.ConnectionState.Open; } }

	internal SqliteConnection OpenConnection
	{
		get
		{
			if (!IsOpen) throw new InvalidOperationException("The database is not open.");
			return connection;
		}
	}

	public void Open()
	{
		if (IsOpen) return;
		if (ConnectionString == null) throw new InvalidOperationException("No database to open.");
		connection = new SqliteConnection(ConnectionString);
		connection.Open();
	}

	public void Close()
	{
		if (connection == null) return;
		connection.Dispose();
		connection = null;
	}

	/// <summary>Opens an in-memory database named <paramref name="name"/> holding the bytes of <paramref name="stream"/>; an empty stream gives an empty database.</summary>
	public void OpenStream(string name, Stream stream)
	{
		Close();
		ConnectionString = new SqliteConnectionStringBuilder { DataSource = name, Mode = SqliteOpenMode.Memory, Cache = SqliteCacheMode.Shared, Pooling = false }.ToString();
		Open();
		MemoryStream bytes = new MemoryStream();
		stream.CopyTo(bytes);
		if (bytes.Length == 0) return;
		string temp = Path.GetTempFileName();
		try
		{
			File.WriteAllBytes(temp, bytes.ToArray());
			using (SqliteConnection source = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = temp, Mode = SqliteOpenMode.ReadOnly, Pooling = false }.ToString()))
			{
				source.Open();
				source.BackupDatabase(connection);
			}
		}
		finally
		{
			File.Delete(temp);
		}
	}

	public long LastInsertRowId()
	{
		return SQLitePCL.raw.sqlite3_last_insert_rowid(OpenConnection.Handle);
	}
}

public class SQLiteQuery : IDisposable
{
	public SQLiteDB Connection { get; private set; }
	public string CommandText { get; set; }
	List<string> bound = new List<string>();

	public SQLiteQuery(SQLiteDB db) : this(db, null) { }

	public SQLiteQuery(SQLiteDB db, string sql)
	{
		Connection = db;
		CommandText = sql;
	}

	SqliteCommand NewCommand()
	{
		SqliteCommand cmd = Connection.OpenConnection.CreateCommand();
		cmd.CommandText = CommandText;
		for (int i = 0; i < bound.Count; i++) cmd.Parameters.AddWithValue("?" + (i + 1), bound[i]);
		return cmd;
	}

	/// <summary>Gives the next numbered parameter of CommandText (?1, ?2, ...) its value.</summary>
	public void Bind(string value)
	{
		bound.Add(value);
	}

	/// <summary>Runs every statement of CommandText; returns the rows inserted, updated or deleted.</summary>
	public int ExecuteNonQuery()
	{
		SQLitePCL.sqlite3 handle = Connection.OpenConnection.Handle;
		int before = SQLitePCL.raw.sqlite3_total_changes(handle);
		using (SqliteCommand cmd = NewCommand())
		{
			cmd.ExecuteNonQuery();
		}
		return SQLitePCL.raw.sqlite3_total_changes(handle) - before;
	}

	/// <summary>Runs a multi-statement script; returns the total rows changed.</summary>
	public int ExecuteScript()
	{
		return ExecuteNonQuery();
	}

	/// <summary>First column of the first row, or null when there is no row.</summary>
	public object ExecuteScalar()
	{
		using (SqliteCommand cmd = NewCommand())
		using (SqliteDataReader reader = cmd.ExecuteReader())
		{
			return reader.Read() ? DataTable.Cell(reader.GetValue(0)) : null;
		}
	}

	public DataTable ExecuteReader()
	{
		using (SqliteCommand cmd = NewCommand())
		using (SqliteDataReader reader = cmd.ExecuteReader())
		{
			DataTable table = new DataTable();
			for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add(reader.GetName(i));
			while (reader.Read())
			{
				object[] values = new object[reader.FieldCount];
				for (int i = 0; i < values.Length; i++) values[i] = DataTable.Cell(reader.GetValue(i));
				table.Rows.Add(new DataRow(table, values));
			}
			return table;
		}
	}

	public void Dispose() { }
}

public class DataTable
{
	internal List<string> Columns = new List<string>();
	public List<DataRow> Rows = new List<DataRow>();

	// INTEGER as int (long only when it does not fit), REAL as double, TEXT as string, BLOB as byte[], NULL as null.
	internal static object Cell(object value)
	{
		if (value is DBNull) return null;
		if (value is long n && n >= int.MinValue && n <= int.MaxValue) return (int)n;
		return value;
	}
}

public class DataRow
{
	readonly DataTable table;
	readonly object[] values;

	internal DataRow(DataTable table, object[] values)
	{
		this.table = table;
		this.values = values;
	}

	public object this[int index] { get { return values[index]; } }

	public object this[string column]
	{
		get
		{
			int index = table.Columns.FindIndex(c => string.Equals(c, column, StringComparison.OrdinalIgnoreCase));
			if (index < 0) throw new ArgumentException("No column named " + column);
			return values[index];
		}
	}
}
