/*
 * Maps one row of the st_car table in staticdb, holding a car's base stats, price, quality and
 * camera setup. The column names in ColumnAttribute are the keys used to fill it. LocalDataService
 * reads it by id, by quality or as the full table.
 */
using UnityEngine;

[TableAttribute(tableName = TableName.st_car, database = DataBaseName.staticdb)]
public class StCarInfo
{
    [ColumnAttribute(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [ColumnAttribute(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [ColumnAttribute(columnName = "hp", columnType = ColumnType.INTEGER)]
    public int hp { get; set; }

    [ColumnAttribute(columnName = "mana", columnType = ColumnType.INTEGER)]
    public int mana { get; set; }

    [ColumnAttribute(columnName = "power", columnType = ColumnType.REAL)]
    public float power { get; set; }

    [ColumnAttribute(columnName = "smart", columnType = ColumnType.REAL)]
    public float smart { get; set; }

    [ColumnAttribute(columnName = "turto", columnType = ColumnType.REAL)]
    public float turto { get; set; }

    [ColumnAttribute(columnName = "speed", columnType = ColumnType.REAL)]
    public float speed { get; set; }

    /// <summary>
    /// GetStCarInfoByQuality matches this text and returns a single record even if several cars
    /// share it.
    /// </summary>
    [ColumnAttribute(columnName = "quality", columnType = ColumnType.TEXT)]
    public string quality { get; set; }

    [ColumnAttribute(columnName = "money", columnType = ColumnType.INTEGER)]
    public int money { get; set; }

    [ColumnAttribute(columnName = "soul", columnType = ColumnType.TEXT)]
    public string soul { get; set; }

    [ColumnAttribute(columnName = "turnspeed", columnType = ColumnType.REAL)]
    public float turnspeed { get; set; }

    /// <summary>
    /// The three camera values are REAL columns read into float; ValueTool converts them with
    /// Convert.ToSingle when it fills the object.
    /// </summary>
    [ColumnAttribute(columnName = "cameradistance", columnType = ColumnType.REAL)]
    public float cameradistance { get; set; }

    [ColumnAttribute(columnName = "cameraheight", columnType = ColumnType.REAL)]
    public float cameraheight { get; set; }

    [ColumnAttribute(columnName = "camerafov", columnType = ColumnType.REAL)]
    public float camerafov { get; set; }
}
