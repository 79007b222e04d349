/*
 * Maps one row of the dy_car table in staticdb. ValueTool uses the column names given in
 * ColumnAttribute, not the property names, as keys when it fills or flattens an instance.
 */
using UnityEngine;

[TableAttribute(tableName = TableName.dy_car, database = DataBaseName.staticdb)]
public class DyCarInfo
{
    [ColumnAttribute(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// LocalDataService.GetDyCarInfoByStId and DeleteDyCarInfo find a record by this column rather
    /// than by id.
    /// </summary>
    [ColumnAttribute(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    [ColumnAttribute(columnName = "hp", columnType = ColumnType.INTEGER)]
    public int hp { get; set; }

    [ColumnAttribute(columnName = "mana", columnType = ColumnType.INTEGER)]
    public int mana { get; set; }

    /// <summary>
    /// REAL columns are declared as float, so ValueTool converts them with Convert.ToSingle.
    /// </summary>
    [ColumnAttribute(columnName = "power", columnType = ColumnType.REAL)]
    public float power { get; set; }

    [ColumnAttribute(columnName = "smart", columnType = ColumnType.REAL)]
    public float smart { get; set; }

    [ColumnAttribute(columnName = "turto", columnType = ColumnType.REAL)]
    public float turto { get; set; }

    [ColumnAttribute(columnName = "speed", columnType = ColumnType.REAL)]
    public float speed { get; set; }

    [ColumnAttribute(columnName = "star", columnType = ColumnType.INTEGER)]
    public int star { get; set; }

    [ColumnAttribute(columnName = "color", columnType = ColumnType.INTEGER)]
    public int color { get; set; }
}
