/// <summary>
/// 游戏的输入控制方式
/// </summary>
public enum ControlType
{
    mouseControl = 0,//鼠标控制
    touchControl = 1,//触屏控制
}
/// <summary>
/// 数据表类型
/// </summary>
public enum TableName
{
    st_test,
    st_car,
    dy_car,
    dy_component,
    st_map,
    dy_map,
    st_role,
    dy_role,
    st_prop,
    dy_prop,
    roleskillinfo,
    playerinfo,
    dy_search,
    teachstep,
    conversation,
    sys_rendersettings,
    sys_minimapsettings,
    sys_carlightsettings,
    sys_carhighmodelcolorsettings,
    sys_carlowmodelcolorsettings,
    achievement,
    st_rank_mileage,
    st_rank_fightpoint
}
/// <summary>
/// 数据库名称
/// </summary>
public enum DataBaseName
{
    /// <summary>
    /// staticdb holds read-only game data. dynamicdb holds player state, matching the st_ and dy_
    /// table prefixes.
    /// </summary>
    staticdb,
    dynamicdb
}
/// <summary>
/// 数据类型
/// </summary>
public enum DataType
{
    Audio,
    Car,
    Scene,
    Effect,
    CarLight,
    MainGameUI,
    MainMenuUI,
    MainMapUI
}
/// <summary>
/// Column data type.
/// </summary>
public enum ColumnType
{
    INTEGER,
    REAL,
    TEXT,
    BLOB,
    /// <summary>
    /// These values mirror SQLite storage classes.
    /// </summary>
    NULL
}
/// <summary>
/// 游戏的类型
/// </summary>
public enum GameType
{
    Racing,
    Chase,
    KnockOut,
    Crash,
    TimeLimit
}
/// <summary>
/// 矢量曲线使用的结束点的类型、循环方式
/// </summary>
public enum eEndPointsMode
{
    /// <summary>
    /// AUTO and AUTOCLOSED let the curve derive its end points. EXPLICIT uses the supplied ones.
    /// </summary>
    AUTO,
    AUTOCLOSED,
    EXPLICIT
}

public enum eWrapMode
{
    ONCE,
    LOOP
}
