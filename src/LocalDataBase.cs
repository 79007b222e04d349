using UnityEngine;

class LocalDataBase
{
	static SqliteDatabase dynamicdb;
	/// <summary>
	/// Gets the dynamicdb.
	/// </summary>
	/// <value>The dynamicdb.</value>
	public static SqliteDatabase Dynamicdb {
		get{
			// Each database is opened on first access and the same instance is reused after that.
			if (dynamicdb == null) {
				dynamicdb = new SqliteDatabase("dynamic_db.sqlite");
			}
				return dynamicdb;
		}
	}
	static SqliteDatabase staticdb;
	/// <summary>
	/// Gets the staticdb.
	/// </summary>
	/// <value>The staticdb.</value>
	public static SqliteDatabase Staticdb {
		get{
			if (staticdb == null) {
				staticdb = new SqliteDatabase("static_db.sqlite");
			}
				return staticdb;
		}
	}
	public static SqliteDatabase GetDatabase(DataBaseName dbName)
	{
		// Every value other than staticdb maps to the dynamic database.
		return dbName == DataBaseName.staticdb ? Staticdb : Dynamicdb;
	}
	
	public static string GetDatabaseName(DataBaseName dbName)
	{
		// These file names must stay identical to the ones opened in the getters above.
		return dbName == DataBaseName.staticdb ? "static_db.sqlite" : "dynamic_db.sqlite";
	}


}
