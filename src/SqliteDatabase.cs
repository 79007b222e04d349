using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// One SQLite database file in persistentDataPath, kept open while the game runs.
/// </summary>
public class SqliteDatabase
{
	private SqliteConnection connection;

	/// <summary>
	/// A file that does not exist yet is made from the shipped script Resources/Database/&lt;file
	/// name without extension&gt;, e.g. static_db.sqlite from Database/static_db; without a script
	/// it starts empty.
	/// </summary>
	public SqliteDatabase(string dbName)
	{
		string path = Path.Combine(Application.persistentDataPath, dbName);
		bool isNew = !File.Exists(path);
		connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
		connection.Open();
		if (isNew)
		{
			TextAsset script = Resources.Load<TextAsset>("Database/" + Path.GetFileNameWithoutExtension(dbName));
			if (script != null)
				BatchExecuteScript(script.text);
		}
	}

	/// <summary>
	/// Columns in query order, one row per result row; values as SQLite stores them (long, double,
	/// string, byte[]) and NULL as null.
	/// </summary>
	public DataTable ExecuteQuery(string query)
	{
		DataTable table = new DataTable();
		using (SqliteCommand command = connection.CreateCommand())
		{
			command.CommandText = query;
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				for (int i = 0; i < reader.FieldCount; i++)
					table.Columns.Add(reader.GetName(i));
				while (reader.Read())
				{
					object[] values = new object[reader.FieldCount];
					for (int i = 0; i < values.Length; i++)
						values[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
					table.AddRow(values);
				}
			}
		}
		return table;
	}

	/// <summary>
	/// Runs the query with another database file of persistentDataPath attached under alias.
	/// </summary>
	public DataTable ExecuteQuery(string query, string attachDbFileName, string alias)
	{
		Execute("attach database $file as $alias", Path.Combine(Application.persistentDataPath, attachDbFileName), alias);
		try
		{
			return ExecuteQuery(query);
		}
		finally
		{
			Execute("detach database $alias", null, alias);
		}
	}

	/// <summary>
	/// Every statement of the script in one transaction: all of them take effect or none.
	/// </summary>
	public void BatchExecuteScript(string script)
	{
		if (string.IsNullOrWhiteSpace(script))
			return;
		using (SqliteTransaction transaction = connection.BeginTransaction())
		using (SqliteCommand command = connection.CreateCommand())
		{
			command.Transaction = transaction;
			command.CommandText = script;
			command.ExecuteNonQuery();
			transaction.Commit();
		}
	}

	private void Execute(string sql, string file, string alias)
	{
		using (SqliteCommand command = connection.CreateCommand())
		{
			command.CommandText = sql;
			if (file != null)
				command.Parameters.AddWithValue("$file", file);
			command.Parameters.AddWithValue("$alias", alias);
			command.ExecuteNonQuery();
		}
	}
}
