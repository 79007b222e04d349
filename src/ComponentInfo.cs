/*
 * Maps one row of the dy_component table in staticdb, with each property bound to a column by
 * ColumnAttribute. LocalDataService reads these records, and UpdateComponentInfoById writes one
 * back after changing only num.
 */
using UnityEngine;

[TableAttribute(tableName = TableName.dy_component, database = DataBaseName.staticdb)]
public class ComponentInfo
{
    [ColumnAttribute(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [ColumnAttribute(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [ColumnAttribute(columnName = "num", columnType = ColumnType.INTEGER)]
    public int num { get; set; }

    [ColumnAttribute(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    [ColumnAttribute(columnName = "car_stid", columnType = ColumnType.INTEGER)]
    public int car_stid { get; set; }

}
