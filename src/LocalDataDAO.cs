/*
 * Maps classes to tables in local databases and reads and writes them with SQL text built by
 * string formatting. A class names its database and table through TableAttribute, and its
 * properties name columns through ColumnAttribute, one of which may be flagged as the primary key.
 * The query methods build a select, run it through GetDBData against LocalDataBase, and turn the
 * returned rows into objects with ValueTool.ParseLocalToClass. The batch methods build insert,
 * update or delete scripts with the GetObjects…SQL builders and run them with BatchExecuteScript.
 * Values wrapped in single quotes pass through EscapeSQL first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;
using System.Text;

public static class LocalDataDAO
{
    /// <summary>
    /// Looks up the row whose primary-key column equals id and maps it to T. T must carry a
    /// TableAttribute, because tableAttr is read without a null check. If T has no primary-key
    /// column, or no row matches, the result is default(T). FirstOrDefault keeps only the first row
    /// when several match.
    /// </summary>
    public static T GetObjectInfoById<T>(object id)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAttr.tableName, primary[0], EscapeSQL(id)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    /// <summary>
    /// Same primary-key lookup as GetObjectInfoById: first matching row as T, or default(T).
    /// </summary>
    public static T GetObjectStCarInfoById<T>(object id)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAttr.tableName, primary[0], EscapeSQL(id)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    /// <summary>
    /// The filter column is fixed to st_id rather than the key. The key check still runs first, so
    /// a T without a primary-key column returns default(T) even though the key is not used in the
    /// query.
    /// </summary>
    public static T GetObjectDyCarInfoByStId<T>(object stId)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAttr.tableName, "st_id", EscapeSQL(stId)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    /// <summary>
    /// Primary-key lookup like GetObjectInfoById; default(T) on no key or no row.
    /// </summary>
    public static T GetObjectStMapInfoById<T>(object id)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAttr.tableName, primary[0], EscapeSQL(id)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    /// <summary>
    /// Primary-key lookup; default(T) when nothing matches.
    /// </summary>
    public static T GetObjectDyMapInfoById<T>(object id)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAttr.tableName, primary[0], EscapeSQL(id)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    public static T GetObjectComponentInfoById<T>(object id)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        // Filters on the literal column id instead of primary[0], so the query stays the same
        // whatever T names its key column.
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAttr.tableName, "id", EscapeSQL(id)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    public static T GetObjectComponentInfoBycarStId<T>(object car_stid)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        // Filters on car_stid and returns only the first matching row; use a query that returns an
        // array when all rows for one car_stid are needed.
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAttr.tableName, "car_stid", EscapeSQL(car_stid)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    public static T GetObjectInfoByQuality<T>(object quality)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        // order by id asc makes the result the lowest-id row with this quality when several match.
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}' order by id asc", tableAttr.tableName, "quality", EscapeSQL(quality)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }
    public static T GetObjectInfoByName<T>(object name)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        // Matches name exactly and, through the id ordering, returns the earliest row when names
        // repeat.
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}' order by id asc", tableAttr.tableName, "name", EscapeSQL(name)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    public static T GetObjectInfoByFightPoint<T>(object fightpoint)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        // Uses <=, so the answer is the lowest-id row whose fightpoint is at most the argument,
        // not the nearest one. With rows (id 1, fightpoint 0) and (id 2, fightpoint 100), an
        // argument of 150 returns row 1.
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} <= '{2}' order by id asc", tableAttr.tableName, "fightpoint", EscapeSQL(fightpoint)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    public static T GetObjectInfoByMileage<T>(object mileage)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        // Same <= rule as the fightpoint lookup: the lowest-id row whose mileage does not exceed
        // the argument.
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} <= '{2}' order by id asc", tableAttr.tableName, "mileage", EscapeSQL(mileage)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    public static T[] GetObjectsInfoByIdsOrder<T>()
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return null;
        // The bound of 50 and the id column are written into the text. Every call returns the rows
        // with id up to 50 in ascending id order; the key check above only decides whether T
        // qualifies.
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0} where id <= 50 order by id asc", tableAttr.tableName), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }

    public static T GetObjectInfoByState<T>(object state)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}' order by id asc", tableAttr.tableName, "state", EscapeSQL(state)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }

    public static T[] GetObjectsInfoByIds<T>(string[] ids)
    {
        // A null or empty ids array returns null before any query is built.
        if (ids == null || ids.Length == 0)
            return null;
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return null;
        // ArrayToString with needMark true quotes and escapes each id. For example, {"3","o'k"}
        // becomes in ('3','o''k').
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0} where {1} in ({2})", tableAttr.tableName, primary[0], ArrayToString(ids, true, ",")), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }

    public static E[] GetObjectIds<T, E>()
    {
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return null;
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        // Selects only the primary-key column and casts each row's first value to E. The cast
        // fails unless E matches the runtime type of the value the database returns.
        return GetDBOneColumnValues<T, E>(string.Format("select {0} from {1}", primary[0], tableAttr.tableName), tableAttr.database);
    }

    public static T[] GetObjectComponentInfosById<T>(object id)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        // Unlike GetObjectComponentInfoById, this returns every row whose id equals the argument
        // and does no primary-key check.
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAttr.tableName, "id", EscapeSQL(id)), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }
    public static T[] GetObjectAllComponentInfos<T>(object type)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        // Reads every row of the table, with no filter.
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0}", tableAttr.tableName), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }
    public static T[] GetObjectComponentInfosByType<T>(object type)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        // Keeps rows of the given type whose car_stid is '0'.
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0} where {1} = '{2}' and car_stid = '0'", tableAttr.tableName, "type", EscapeSQL(type)), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }
    public static T[] GetObjectAllComInfosByType<T>(object type)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        // Requires both the given type and the fixed name literal in the query text.
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0} where {1} = '{2}' and name = '魂'", tableAttr.tableName, "type", EscapeSQL(type)), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }
    public static T[] GetObjectComponentPAllInfos<T>()
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        // Rows with num other than '0' and car_stid equal to '0'. GetObjectSoulAllInfos takes
        // car_stid other than '0', so the two methods split the nonzero-num rows between them.
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0} where num != '0' and car_stid = '0'", tableAttr.tableName), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }
    public static T[] GetObjectDyPropAllInfos<T>()
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0}", tableAttr.tableName), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }
    public static T[] GetObjectConversationsByMapId<T>(object mapId, object state)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        // Both map_id and state are quoted and escaped, and every match is returned.
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0} where map_id = '{1}' and state = '{2}'", tableAttr.tableName, EscapeSQL(mapId), EscapeSQL(state)), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }
    public static T GetObjectConversationById<T>(object id)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return default(T);
        // Primary-key lookup returning the first matching row or default(T).
        Dictionary<string, object> dic = GetDBData(string.Format("select * from {0} where {1} = '{2}'", tableAttr.tableName, primary[0], EscapeSQL(id)), tableAttr.database).FirstOrDefault();
        if (dic == null)
            return default(T);
        return ValueTool.ParseLocalToClass<T>(dic);
    }
    public static T[] GetObjectSoulAllInfos<T>()
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        // Complement of GetObjectComponentPAllInfos on car_stid; num must still differ from '0'.
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0} where num != '0' and car_stid != '0'", tableAttr.tableName), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }
    public static T[] GetAllObjects<T>()
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        // Full table read mapped to an array of T.
        Dictionary<string, object>[] dics = GetDBData(string.Format("select * from {0}", tableAttr.tableName), tableAttr.database);
        if (dics == null)
            return null;
        return ValueTool.ParseLocalToClass<T[]>(dics);
    }
    #region 批量增，删除，修改

    /// <summary>
    /// Inserts through the same single statement as InsertObjects, but takes a plain array instead
    /// of params.
    /// </summary>
    public static void InsertObjectsBySTId<T>(T[] objs)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        DataBaseName databasename = tableAttr.database;
        LocalDataBase.GetDatabase(databasename).BatchExecuteScript(GetObjectsInsertSQL(objs));
    }
    /// <summary>
    /// 插入多条
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="objs"></param>
    public static void InsertObjects<T>(params T[] objs)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        DataBaseName databasename = tableAttr.database;
        // All objects go to the one table and database named by T's TableAttribute. A null or
        // empty objs hands BatchExecuteScript an empty string.
        LocalDataBase.GetDatabase(databasename).BatchExecuteScript(GetObjectsInsertSQL(objs));
    }
    
    /// <summary>
    /// 删除多条，根据第一项[ColumnAttribute]PrimaryKey加了属性的字段
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="objs"></param>
    public static void DeleteObjectsById<T>(params T[] objs)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        DataBaseName databasename = tableAttr.database;
        // Runs one delete with an in-list of the objects' primary-key values; a T without a key
        // yields an empty script.
        LocalDataBase.GetDatabase(databasename).BatchExecuteScript(GetObjectsDeleteSQL(objs));
    }
	
    /// <summary>
    /// 更新多条，根据第一项[ColumnAttribute]PrimaryKey加了属性的字段
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="objs"></param>
    public static void UpdateObjectsById<T>(params T[] objs)
    {
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        DataBaseName databasename = tableAttr.database;
        // Runs one update per object, joined into a single script.
        LocalDataBase.GetDatabase(databasename).BatchExecuteScript(GetObjectsUpdateSQL(objs));
    }
    #endregion


    #region 生成插入，删除，修改SQL
    /// <summary>
    /// 插入多条Sql
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="objs"></param>
    /// <returns></returns>
    public static string GetObjectsInsertSQL<T>(T[] objs)
    {
        if (objs == null || objs.Length < 1)
        {
            return string.Empty;
        }
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        TableName tableName = tableAttr.tableName;
        string columnString = GetColumnListForSQL<T>();
        // Drops the three characters after the opening parenthesis, so "(id,name,num)" becomes
        // "(name,num)". This keeps the column list aligned with GetColumnValueForSQL, which skips
        // the id column. The lists match only when id is the first Column property.
        string propNames = columnString.Remove(1, 3);
        StringBuilder sqlBuilder = new StringBuilder(string.Format("insert into {0}{1} values", tableName, propNames));
        foreach (T obj in objs)
        {
            // Each object contributes one parenthesised tuple followed by a comma.
            sqlBuilder.Append(string.Format("{0},", GetColumnValueForSQL(obj)));
        }
        // Cuts the comma after the last tuple and adds a semicolon. Two objects give insert into
        // t(name,num) values('a','1'),('b','2');
        return sqlBuilder.ToString().Substring(0, sqlBuilder.Length - 1) + ";";
    }
	
    /// <summary>
    /// 更新多条Sql
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="objs"></param>
    /// <returns></returns>
    public static string GetObjectsUpdateSQL<T>(T[] objs)
    {
        if (objs == null || objs.Length < 1)
        {
            return string.Empty;
        }
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        TableName tableName = tableAttr.tableName;
        StringBuilder sqlBuilder = new StringBuilder();
        // Without a primary key there is no WHERE clause to target, so an empty script is
        // returned.
        string[] primary = GetPrimaryKeyForSQL<T>();
        if (primary == null)
            return string.Empty;
        foreach (T obj in objs)
        {
            // The SET list from GetUpdateKV includes every Column property, the key too. The WHERE
            // value is read by reflection from the property named in primary[1]. For example, id 5
            // and name a give update t set id='5',name='a' where id = '5';
            sqlBuilder.Append(string.Format("update {0} set {1} where {2} = '{3}';", tableName, GetUpdateKV(obj), primary[0], EscapeSQL(typeof(T).GetProperty(primary[1]).GetValue(obj, null))));
        }
        return sqlBuilder.ToString();
    }
	
    /// <summary>
    /// 删除多条Sql
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="objs"></param>
    /// <returns></returns>
    public static string GetObjectsDeleteSQL<T>(T[] objs)
    {
        if (objs == null || objs.Length < 1)
        {
            return string.Empty;
        }
        TableAttribute tableAttr = (TableAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TableAttribute));
        TableName tableName = tableAttr.tableName;
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
            return string.Empty;
        // Quotes are added here around each escaped key, so ArrayToString is called with needMark
        // false to avoid quoting twice. Keys 3 and 7 give delete from t where id in ('3','7');
        return string.Format("delete from {0} where {1} in ({2});", tableName, primaryKey[0], ArrayToString(objs.Select(obj => string.Format("'{0}'", EscapeSQL(typeof(T).GetProperty(primaryKey[1]).GetValue(obj, null)))).ToArray(), false, ","));
    }

    #endregion

    #region 直接与数据库交互
    /// <summary>
    /// 每行第一列的值
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="E"></typeparam>
    /// <param name="sql"></param>
    /// <returns></returns>
    public static E[] GetDBOneColumnValues<T, E>(string sql, DataBaseName dbName)
    {
        // Echoes the query text to the console before running it.
        Console.WriteLine(sql);
        DataTable dt = LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql);

        // Takes the first entry of each row, which is the first selected column, and casts its
        // value to E.
        return (from row in dt.Rows.Cast<DataRow>() select (E)row.FirstOrDefault().Value).ToArray();
    }

    public static E[] GetDBOneColumnValues<T, E>(string sql, DataBaseName dbName, DataBaseName attachDb, string DbNickName)
    {
        // Same as the two-argument overload, but gives ExecuteQuery the name resolved for attachDb
        // together with DbNickName, and does not echo the SQL.
        DataTable dt = LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql, LocalDataBase.GetDatabaseName(attachDb), DbNickName);
        return (from row in dt.Rows.Cast<DataRow>() select (E)row.FirstOrDefault().Value).ToArray();
    }

    public static Dictionary<string, object>[] GetDBData(string sql, DataBaseName dbName)
    {
        DataTable dt = LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql);
        // Yields one map per returned row, in result order. No rows gives an empty array, not
        // null, which is why the single-row getters rely on FirstOrDefault.
        return (from row in dt.Rows.Cast<DataRow>() select row).ToArray();
    }

    public static Dictionary<string, object>[] GetDBData(string sql, DataBaseName dbName, DataBaseName attachDb, string DbNickName)
    {
        DataTable dt = LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql, LocalDataBase.GetDatabaseName(attachDb), DbNickName);
        return (from row in dt.Rows.Cast<DataRow>() select row).ToArray();
    }

    public static Dictionary<string, object> GetDBOneData(string sql, DataBaseName dbName)
    {
        Dictionary<string, object>[] result = GetDBData(sql, dbName);
        // Returns the first row, or null when the query returns none.
        return result.Length > 0 ? result[0] : null;
    }

    public static Dictionary<string, object> GetDBOneData(string sql, DataBaseName dbName, DataBaseName attachDb, string DbNickName)
    {
        Dictionary<string, object>[] result = GetDBData(sql, dbName, attachDb, DbNickName);
        return result.Length > 0 ? result[0] : null;
    }

    public static void ExecuteScripts(string sql, DataBaseName dbName)
    {
        // Runs the script text as given, with no escaping or splitting here.
        LocalDataBase.GetDatabase(dbName).BatchExecuteScript(sql);
    }
    #endregion


    private static string GetColumnListForSQL<T>()
    {
        // Collects column names from properties carrying ColumnAttribute, ignoring inherited
        // attributes, in the order GetProperties returns them. The insert column list and
        // GetColumnValueForSQL walk the same order, which keeps names and values paired.
        string[] array = typeof(T).GetProperties()
            .Select(prop => (ColumnAttribute)Attribute.GetCustomAttribute(prop, typeof(ColumnAttribute), false))
            .Where(attr => attr != null).Select(attr => attr.columnName).ToArray();

        // Wraps the names as "(a,b,c)" for the insert header.
        return string.Format("({0})", ArrayToString(array, false, ","));
    }

    /// <summary>
    /// 主键的名称，和属性名
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static string[] GetPrimaryKeyForSQL<T>()
    {
        PropertyInfo[] PropInfos = typeof(T).GetProperties();
        ColumnAttribute attr = null;
        string[] result = null;
        // The first property in reflection order whose ColumnAttribute has PrimaryKey set wins.
        // The result is {columnName, propertyName}, and null means no key.
        // Attribute.GetCustomAttribute throws if one property carries two ColumnAttributes.
        foreach (PropertyInfo prop in PropInfos)
        {
            attr = (ColumnAttribute)Attribute.GetCustomAttribute(prop, typeof(ColumnAttribute), false);
            if (attr != null && attr.PrimaryKey)
            {
                result = new string[2] { attr.columnName, prop.Name };
                break;
            }
        }
        return result;
    }
	
    private static string GetColumnValueForSQL<T>(T obj)
    {
        List<string> array = new List<string>();
        PropertyInfo[] PropInfos = typeof(T).GetProperties();
        foreach (PropertyInfo prop in PropInfos)
        {
            ColumnAttribute attr = (ColumnAttribute)Attribute.GetCustomAttribute(prop, typeof(ColumnAttribute), false);
            // Skips only a column named exactly id, which is case-sensitive. This matches the
            // three characters cut from the column list in GetObjectsInsertSQL.
            if (attr != null && !attr.columnName.Equals("id"))
            {
                // A null property value becomes '' through EscapeSQL, so nulls are written as
                // empty strings.
                array.Add(string.Format("'{0}'", EscapeSQL(prop.GetValue(obj, null))));
            }
        }
        return string.Format("({0})", ArrayToString(array.ToArray(), false, ","));
    }
	
    private static string GetUpdateKV<T>(T obj)
    {
        List<string> array = new List<string>();
        PropertyInfo[] PropInfos = typeof(T).GetProperties();
        foreach (PropertyInfo prop in PropInfos)
        {
            ColumnAttribute attr = (ColumnAttribute)Attribute.GetCustomAttribute(prop, typeof(ColumnAttribute), false);
            if (attr != null)
            {
                // Each pair is written as column='value', with the value escaped.
                array.Add(string.Format("{0}='{1}'", attr.columnName, EscapeSQL(prop.GetValue(obj, null))));
            }
        }
        return string.Format("{0}", ArrayToString(array.ToArray(), false, ","));
    }

    private static string ArrayToString(Array arrs, bool needMark = false, string separator = ",")
    {
        // A null or empty array gives an empty string, so an in () list or an empty column list
        // can result.
        if (arrs == null || arrs.Length < 1)
        {
            return string.Empty;
        }
        StringBuilder sqlBuilder = new StringBuilder();

        foreach (var arr in arrs)
        {
            // needMark wraps each item in single quotes and escapes it; otherwise the item is
            // written as is, through its ToString.
            sqlBuilder.Append(string.Format("{0}{1}{0}{2}", needMark ? "'" : string.Empty, needMark ? EscapeSQL(arr) : arr, separator));
        }
        // Removing the last character drops the trailing separator. This only removes the whole
        // separator when it is one character long, as every call here uses ",".
        return sqlBuilder.ToString().Substring(0, sqlBuilder.Length - 1);
    }

    /// <summary>
    /// 转义SQL字符串中的单引号
    /// </summary>
    private static string EscapeSQL(object value)
    {
        // null maps to an empty string rather than to the word null.
        if (value == null)
        {
            return string.Empty;
        }
        // Doubles single quotes, so O'Neil becomes O''Neil inside a quoted SQL literal.
        return value.ToString().Replace("'", "''");
    }
}



/// <summary>
/// 标记类，表明对应数据库和表
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class TableAttribute : System.Attribute
{
    public TableAttribute()
    {

    }
    public DataBaseName database { get; set; }
    /// <summary>
    /// Formatted into the SQL text as the table name.
    /// </summary>
    public TableName tableName { get; set; }
}

/// <summary>
/// 标记列，加了该Attribute的字段，表明该字段有数据库对应字段
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
public class ColumnAttribute : System.Attribute
{
    public ColumnAttribute()
    {
    }

    /// <summary>
    /// The name used in SQL text, which can differ from the property name. GetPrimaryKeyForSQL
    /// returns both names.
    /// </summary>
    public string columnName { get; set; }
    public ColumnType columnType { get; set; }
    /// <summary>
    /// Only the first property with this flag set is treated as the key.
    /// </summary>
    public bool PrimaryKey { get; set; }
}

[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
public class WebValueAttribute : System.Attribute
{
    public WebValueAttribute() { }
    public string webValueName { get; set; }
}
