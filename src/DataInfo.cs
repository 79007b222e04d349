/*********************************************************

    所有数据库单表Model

*********************************************************/


//--关卡配置表--
[Table(tableName = TableName.st_map, database = DataBaseName.staticdb)]
public class StMapInfo
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// Every property here reaches its column through the columnName string in its Column
    /// attribute, not through the property name. In this file the two always match, so renaming a
    /// property means editing the string too, or the property stops pointing at the st_map column
    /// it reads now.
    /// </summary>
    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    /// <summary>
    /// INTEGER columns in this class are held as 32-bit int, so a value stored in st_map has to fit
    /// that range to be carried on this object.
    /// </summary>
    [Column(columnName = "st_carid", columnType = ColumnType.INTEGER)]
    public int st_carid { get; set; }

    [Column(columnName = "carlevel", columnType = ColumnType.INTEGER)]
    public int carlevel { get; set; }

    [Column(columnName = "st_roleid", columnType = ColumnType.INTEGER)]
    public int st_roleid { get; set; }

    /// <summary>
    /// TEXT columns map to string properties. On a new instance these are null until something sets
    /// them, while the int and float properties start at 0.
    /// </summary>
    [Column(columnName = "cityname", columnType = ColumnType.TEXT)]
    public string cityname { get; set; }

    [Column(columnName = "cityenname", columnType = ColumnType.TEXT)]
    public string cityenname { get; set; }

    [Column(columnName = "title", columnType = ColumnType.TEXT)]
    public string title { get; set; }

    [Column(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    /// <summary>
    /// The value is kept as one TEXT column rather than separate numeric columns, so turning it
    /// into coordinates or any other structure is left to whatever reads this record.
    /// </summary>
    [Column(columnName = "pos", columnType = ColumnType.TEXT)]
    public string pos { get; set; }

    [Column(columnName = "vitnum", columnType = ColumnType.INTEGER)]
    public int vitnum { get; set; }

    /// <summary>
    /// This class has four target text columns: target, then target1 to target3. DyMapInfo has
    /// three bool columns named target0 to target2, so the two sets neither share names nor counts.
    /// </summary>
    [Column(columnName = "target", columnType = ColumnType.TEXT)]
    public string target { get; set; }

    [Column(columnName = "target1", columnType = ColumnType.TEXT)]
    public string target1 { get; set; }

    [Column(columnName = "target2", columnType = ColumnType.TEXT)]
    public string target2 { get; set; }

    [Column(columnName = "target3", columnType = ColumnType.TEXT)]
    public string target3 { get; set; }

    /// <summary>
    /// The value sits in an int with no range check here, so zero or a negative number reaches
    /// readers unchanged.
    /// </summary>
    [Column(columnName = "laps", columnType = ColumnType.INTEGER)]
    public int laps { get; set; }

    /// <summary>
    /// timelimit is a REAL column held as float, so it keeps only single precision; a limit such as
    /// 90.5 fits exactly, but long decimal fractions are rounded.
    /// </summary>
    [Column(columnName = "timelimit", columnType = ColumnType.REAL)]
    public float timelimit { get; set; }

    /// <summary>
    /// The reward values are three separate INTEGER columns. The same row carries all of them, and
    /// each can be 0 on its own.
    /// </summary>
    [Column(columnName = "rewardexperience", columnType = ColumnType.INTEGER)]
    public int rewardexperience { get; set; }

    [Column(columnName = "rewardmoney", columnType = ColumnType.INTEGER)]
    public int rewardmoney { get; set; }

    [Column(columnName = "rewarddiamond", columnType = ColumnType.INTEGER)]
    public int rewarddiamond { get; set; }

    /// <summary>
    /// mileage is an int here as well as on DyRoleInfo and StMileageRank, all mapped as INTEGER
    /// columns.
    /// </summary>
    [Column(columnName = "mileage", columnType = ColumnType.INTEGER)]
    public int mileage { get; set; }

    /// <summary>
    /// The five enemy slots are separate TEXT columns. A sixth slot needs both a new property with
    /// its own Column attribute and a matching column in st_map.
    /// </summary>
    [Column(columnName = "enemy_1", columnType = ColumnType.TEXT)]
    public string enemy_1 { get; set; }

    [Column(columnName = "enemy_2", columnType = ColumnType.TEXT)]
    public string enemy_2 { get; set; }

    [Column(columnName = "enemy_3", columnType = ColumnType.TEXT)]
    public string enemy_3 { get; set; }

    [Column(columnName = "enemy_4", columnType = ColumnType.TEXT)]
    public string enemy_4 { get; set; }

    [Column(columnName = "enemy_5", columnType = ColumnType.TEXT)]
    public string enemy_5 { get; set; }

    /// <summary>
    /// aihp is INTEGER while aipower and aispeed below are REAL held as float, so only this member
    /// of the group takes whole numbers.
    /// </summary>
    [Column(columnName = "aihp", columnType = ColumnType.INTEGER)]
    public int aihp { get; set; }

    [Column(columnName = "aipower", columnType = ColumnType.REAL)]
    public float aipower { get; set; }

    [Column(columnName = "aispeed", columnType = ColumnType.REAL)]
    public float aispeed { get; set; }

    /// <summary>
    /// The boss group uses the same types in the same order as the ai group above: INTEGER hp, then
    /// REAL power and speed.
    /// </summary>
    [Column(columnName = "bosshp", columnType = ColumnType.INTEGER)]
    public int bosshp { get; set; }

    [Column(columnName = "bosspower", columnType = ColumnType.REAL)]
    public float bosspower { get; set; }

    [Column(columnName = "bossspeed", columnType = ColumnType.REAL)]
    public float bossspeed { get; set; }
}

//--关卡动态表--
[Table(tableName = TableName.dy_map, database = DataBaseName.staticdb)]
public class DyMapInfo
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// DyMapInfo's Table attribute also names DataBaseName.staticdb. Every table class in this file
    /// does, whether its name starts with St or Dy.
    /// </summary>
    [Column(columnName = "state", columnType = ColumnType.INTEGER)]
    public int state { get; set; }

    /// <summary>
    /// btime is TEXT, so whatever time it holds is kept as a string and parsed, if at all, by its
    /// readers.
    /// </summary>
    [Column(columnName = "btime", columnType = ColumnType.TEXT)]
    public string btime { get; set; }

    /// <summary>
    /// star is an unbounded int on the record; nothing in this class limits it to a range.
    /// </summary>
    [Column(columnName = "star", columnType = ColumnType.INTEGER)]
    public int star { get; set; }

    /// <summary>
    /// This is a bool property tagged ColumnType.REAL. Every bool column in this file uses that
    /// same pairing, so a new flag column should follow it.
    /// </summary>
    [Column(columnName = "target0", columnType = ColumnType.REAL)]
    public bool target0 { get; set; }

    [Column(columnName = "target1", columnType = ColumnType.REAL)]
    public bool target1 { get; set; }

    [Column(columnName = "target2", columnType = ColumnType.REAL)]
    public bool target2 { get; set; }
}

//--人物配置表--
[Table(tableName = TableName.st_role, database = DataBaseName.staticdb)]
public class StRoleInfo
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// StRoleInfo and DyRoleInfo share the columns ap, at, ash, seed, color, lic and rank, with the
    /// same column types in both.
    /// </summary>
    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    /// <summary>
    /// ap, at and ash are three INTEGER columns with no link to each other in this class.
    /// </summary>
    [Column(columnName = "ap", columnType = ColumnType.INTEGER)]
    public int ap { get; set; }

    [Column(columnName = "at", columnType = ColumnType.INTEGER)]
    public int at { get; set; }

    [Column(columnName = "ash", columnType = ColumnType.INTEGER)]
    public int ash { get; set; }

    /// <summary>
    /// tpic is an int here, while DyRoleInfo has a separate INTEGER column named pic.
    /// </summary>
    [Column(columnName = "tpic", columnType = ColumnType.INTEGER)]
    public int tpic { get; set; }

    [Column(columnName = "pexp", columnType = ColumnType.INTEGER)]
    public int pexp { get; set; }

    /// <summary>
    /// color, lic and rank are all TEXT in this table. On StMileageRank and StFightPointRank, rank
    /// is an INTEGER column instead.
    /// </summary>
    [Column(columnName = "color", columnType = ColumnType.TEXT)]
    public string color { get; set; }

    [Column(columnName = "lic", columnType = ColumnType.TEXT)]
    public string lic { get; set; }

    [Column(columnName = "rank", columnType = ColumnType.TEXT)]
    public string rank { get; set; }

    [Column(columnName = "seed", columnType = ColumnType.INTEGER)]
    public int seed { get; set; }

    /// <summary>
    /// The three skill columns hold ints, the same type as the id key of RoleSkillInfo.
    /// </summary>
    [Column(columnName = "skill1", columnType = ColumnType.INTEGER)]
    public int skill1 { get; set; }

    [Column(columnName = "skill2", columnType = ColumnType.INTEGER)]
    public int skill2 { get; set; }

    [Column(columnName = "skill3", columnType = ColumnType.INTEGER)]
    public int skill3 { get; set; }

    /// <summary>
    /// type is TEXT here, as it is on StMapInfo and SysCarLightSettings.
    /// </summary>
    [Column(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    [Column(columnName = "intro", columnType = ColumnType.TEXT)]
    public string intro { get; set; }
}

//--人物动态表--
[Table(tableName = TableName.dy_role, database = DataBaseName.staticdb)]
public class DyRoleInfo
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// DyRoleInfo has its own id key. Nothing in this class refers to an StRoleInfo row by a column
    /// named st_id, unlike DyProp.
    /// </summary>
    [Column(columnName = "seed", columnType = ColumnType.INTEGER)]
    public int seed { get; set; }

    [Column(columnName = "ap", columnType = ColumnType.INTEGER)]
    public int ap { get; set; }

    [Column(columnName = "at", columnType = ColumnType.INTEGER)]
    public int at { get; set; }

    [Column(columnName = "ash", columnType = ColumnType.INTEGER)]
    public int ash { get; set; }

    /// <summary>
    /// gain is an INTEGER column rather than a bool, so it can hold more than two values.
    /// </summary>
    [Column(columnName = "gain", columnType = ColumnType.INTEGER)]
    public int gain { get; set; }

    /// <summary>
    /// unlock is also INTEGER held as int rather than following the bool-with-REAL pairing used for
    /// flags elsewhere.
    /// </summary>
    [Column(columnName = "unlock", columnType = ColumnType.INTEGER)]
    public int unlock { get; set; }

    [Column(columnName = "pic", columnType = ColumnType.INTEGER)]
    public int pic { get; set; }

    /// <summary>
    /// level and exp further down are both plain ints with no bound set in this class.
    /// </summary>
    [Column(columnName = "level", columnType = ColumnType.INTEGER)]
    public int level { get; set; }

    [Column(columnName = "color", columnType = ColumnType.TEXT)]
    public string color { get; set; }

    [Column(columnName = "lic", columnType = ColumnType.TEXT)]
    public string lic { get; set; }

    /// <summary>
    /// mileage is an int, the same type as the mileage columns on StMapInfo and StMileageRank.
    /// </summary>
    [Column(columnName = "mileage", columnType = ColumnType.INTEGER)]
    public int mileage { get; set; }

    [Column(columnName = "rank", columnType = ColumnType.TEXT)]
    public string rank { get; set; }

    [Column(columnName = "exp", columnType = ColumnType.INTEGER)]
    public int exp { get; set; }
}

//--玩家动态表--
[Table(tableName = TableName.playerinfo, database = DataBaseName.staticdb)]
public class PlayerInfo
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// userid is TEXT, unlike the int id primary key above it, so the two are separate values on
    /// each row.
    /// </summary>
    [Column(columnName = "userid", columnType = ColumnType.TEXT)]
    public string userid { get; set; }

    /// <summary>
    /// fightpoint is an int, matching the fightpoint column on StFightPointRank.
    /// </summary>
    [Column(columnName = "fightpoint", columnType = ColumnType.INTEGER)]
    public int fightpoint { get; set; }

    /// <summary>
    /// money and diamond are two separate INTEGER columns held as int, so each balance must fit the
    /// 32-bit int range.
    /// </summary>
    [Column(columnName = "money", columnType = ColumnType.INTEGER)]
    public int money { get; set; }

    [Column(columnName = "diamond", columnType = ColumnType.INTEGER)]
    public int diamond { get; set; }

    [Column(columnName = "teamname", columnType = ColumnType.TEXT)]
    public string teamname { get; set; }

    /// <summary>
    /// sp is an int, while the sptime column below is TEXT, so any time tied to sp is stored as a
    /// string.
    /// </summary>
    [Column(columnName = "sp", columnType = ColumnType.INTEGER)]
    public int sp { get; set; }

    /// <summary>
    /// roleid and selectroleid further down are two distinct INTEGER columns, so a row can hold a
    /// different value in each.
    /// </summary>
    [Column(columnName = "roleid", columnType = ColumnType.INTEGER)]
    public int roleid { get; set; }

    [Column(columnName = "carid", columnType = ColumnType.INTEGER)]
    public int carid { get; set; }

    /// <summary>
    /// nos, magnet and fix are three separate INTEGER columns, each held as an int that starts at 0
    /// on a new instance.
    /// </summary>
    [Column(columnName = "nos", columnType = ColumnType.INTEGER)]
    public int nos { get; set; }

    [Column(columnName = "magnet", columnType = ColumnType.INTEGER)]
    public int magnet { get; set; }

    [Column(columnName = "fix", columnType = ColumnType.INTEGER)]
    public int fix { get; set; }

    [Column(columnName = "sptime", columnType = ColumnType.TEXT)]
    public string sptime { get; set; }

    /// <summary>
    /// music and sound are bool columns declared REAL, like the other flags on this row.
    /// </summary>
    [Column(columnName = "music", columnType = ColumnType.REAL)]
    public bool music { get; set; }

    [Column(columnName = "sound", columnType = ColumnType.REAL)]
    public bool sound { get; set; }

    /// <summary>
    /// gameguide is an int, not a bool, so it can carry more than two states.
    /// </summary>
    [Column(columnName = "gameguide", columnType = ColumnType.INTEGER)]
    public int gameguide { get; set; }

    [Column(columnName = "openningspeedup", columnType = ColumnType.REAL)]
    public bool openningspeedup { get; set; }

    [Column(columnName = "rebornspeedup", columnType = ColumnType.REAL)]
    public bool rebornspeedup { get; set; }

    [Column(columnName = "energybonus", columnType = ColumnType.REAL)]
    public bool energybonus { get; set; }

    [Column(columnName = "selectroleid", columnType = ColumnType.INTEGER)]
    public int selectroleid { get; set; }

    /// <summary>
    /// The two gift flags are separate bool columns. A third would need its own property and
    /// column.
    /// </summary>
    [Column(columnName = "isBuyGift1", columnType = ColumnType.REAL)]
    public bool isBuyGift1 { get; set; }

    [Column(columnName = "isBuyGift2", columnType = ColumnType.REAL)]
    public bool isBuyGift2 { get; set; }

    [Column(columnName = "isFirstGame", columnType = ColumnType.REAL)]
    public bool isFirstGame { get; set; }

    /// <summary>
    /// currentDay is an INTEGER column, while sptime above stores its value as TEXT.
    /// </summary>
    [Column(columnName = "currentDay", columnType = ColumnType.INTEGER)]
    public int currentDay { get; set; }
}

/// <summary>
/// Search maps to dy_search. It holds three searchtotal columns and three sccnum columns, each
/// numbered 0 to 2.
/// </summary>
[Table(tableName = TableName.dy_search, database = DataBaseName.staticdb)]
public class Search
{
    /// <summary>
    /// Like every table class here, this one marks only id with PrimaryKey = true.
    /// </summary>
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "searchtotal0", columnType = ColumnType.INTEGER)]
    public int searchtotal0 { get; set; }

    [Column(columnName = "searchtotal1", columnType = ColumnType.INTEGER)]
    public int searchtotal1 { get; set; }

    [Column(columnName = "searchtotal2", columnType = ColumnType.INTEGER)]
    public int searchtotal2 { get; set; }

    /// <summary>
    /// The sccnum columns use the same 0 to 2 suffixes as the searchtotal columns above them.
    /// </summary>
    [Column(columnName = "sccnum0", columnType = ColumnType.INTEGER)]
    public int sccnum0 { get; set; }

    [Column(columnName = "sccnum1", columnType = ColumnType.INTEGER)]
    public int sccnum1 { get; set; }

    [Column(columnName = "sccnum2", columnType = ColumnType.INTEGER)]
    public int sccnum2 { get; set; }
}

//角色技能表
[Table(tableName = TableName.roleskillinfo, database = DataBaseName.staticdb)]
public class RoleSkillInfo
{
    /// <summary>
    /// RoleSkillInfo has just an int key and two TEXT columns, name and intro.
    /// </summary>
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column(columnName = "intro", columnType = ColumnType.TEXT)]
    public string intro { get; set; }
}

//--道具配置表--
[Table(tableName = TableName.st_prop, database = DataBaseName.staticdb)]
public class StProp
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// StProp has one INTEGER column, money, between the two TEXT columns name and intro.
    /// </summary>
    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column(columnName = "money", columnType = ColumnType.INTEGER)]
    public int money { get; set; }

    [Column(columnName = "intro", columnType = ColumnType.TEXT)]
    public string intro { get; set; }
}

//--道具动态表--
[Table(tableName = TableName.dy_prop, database = DataBaseName.staticdb)]
public class DyProp
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// DyProp keeps its own id key and stores st_id as a separate int column.
    /// </summary>
    [Column(columnName = "st_id", columnType = ColumnType.INTEGER)]
    public int st_id { get; set; }

    /// <summary>
    /// num, total and appear are independent ints; nothing in this class ties num to total.
    /// </summary>
    [Column(columnName = "num", columnType = ColumnType.INTEGER)]
    public int num { get; set; }

    [Column(columnName = "total", columnType = ColumnType.INTEGER)]
    public int total { get; set; }

    [Column(columnName = "appear", columnType = ColumnType.INTEGER)]
    public int appear { get; set; }
}

//--新手引导表--
[Table(tableName = TableName.teachstep, database = DataBaseName.staticdb)]
public class Teachstep  
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// Teachstep has five INTEGER step columns, step1 to step5. A sixth step needs a new property
    /// and a new column in teachstep.
    /// </summary>
    [Column(columnName = "step1", columnType = ColumnType.INTEGER)]
    public int step1 { get; set; }

    [Column(columnName = "step2", columnType = ColumnType.INTEGER)]
    public int step2 { get; set; }

    [Column(columnName = "step3", columnType = ColumnType.INTEGER)]
    public int step3 { get; set; }

    [Column(columnName = "step4", columnType = ColumnType.INTEGER)]
    public int step4 { get; set; }

    [Column(columnName = "step5", columnType = ColumnType.INTEGER)]
    public int step5 { get; set; }
}

//--剧情表--
[Table(tableName = TableName.conversation, database = DataBaseName.staticdb)]
public class Conversation
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// map_id is an INTEGER, the same type as the id key on StMapInfo.
    /// </summary>
    [Column(columnName = "map_id", columnType = ColumnType.INTEGER)]
    public int map_id { get; set; }

    /// <summary>
    /// isPlayer and isShown are bool columns declared REAL, while roleid and state are plain ints.
    /// </summary>
    [Column(columnName = "isPlayer", columnType = ColumnType.REAL)]
    public bool isPlayer { get; set; }

    [Column(columnName = "roleid", columnType = ColumnType.INTEGER)]
    public int roleid { get; set; }

    /// <summary>
    /// content is TEXT and may be null on a new instance until it is set.
    /// </summary>
    [Column(columnName = "content", columnType = ColumnType.TEXT)]
    public string content { get; set; }

    [Column(columnName = "state", columnType = ColumnType.INTEGER)]
    public int state { get; set; }

    [Column(columnName = "isShown", columnType = ColumnType.REAL)]
    public bool isShown { get; set; }
}

//游戏内渲染设置表
[Table(tableName = TableName.sys_rendersettings, database = DataBaseName.staticdb)]
public class SysRenderSettings
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// fogColor and ambientLight are TEXT, so colors are kept as strings rather than as separate
    /// channel columns.
    /// </summary>
    [Column(columnName = "fogColor", columnType = ColumnType.TEXT)]
    public string fogColor { get; set; }

    /// <summary>
    /// fogDensity is REAL held as float, while cameraFarClip below is INTEGER held as int, so
    /// fractional far-clip values cannot be stored.
    /// </summary>
    [Column(columnName = "fogDensity", columnType = ColumnType.REAL)]
    public float fogDensity { get; set; }

    [Column(columnName = "ambientLight", columnType = ColumnType.TEXT)]
    public string ambientLight { get; set; }

    [Column(columnName = "cameraFarClip", columnType = ColumnType.INTEGER)]
    public int cameraFarClip { get; set; }

    /// <summary>
    /// cameraPos and cameraRot are single TEXT columns, so every vector component is packed into
    /// one string each.
    /// </summary>
    [Column(columnName = "cameraPos", columnType = ColumnType.TEXT)]
    public string cameraPos { get; set; }

    [Column(columnName = "cameraRot", columnType = ColumnType.TEXT)]
    public string cameraRot { get; set; }
}

//游戏内地图设置表
[Table(tableName = TableName.sys_minimapsettings, database = DataBaseName.staticdb)]
public class SysMiniMapSettings
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// position, rotation and scale are all TEXT, the same packing used for the camera columns on
    /// SysRenderSettings.
    /// </summary>
    [Column(columnName = "position", columnType = ColumnType.TEXT)]
    public string position { get; set; }

    [Column(columnName = "rotation", columnType = ColumnType.TEXT)]
    public string rotation { get; set; }

    [Column(columnName = "scale", columnType = ColumnType.TEXT)]
    public string scale { get; set; }
}

//游戏内车子灯光设置
[Table(tableName = TableName.sys_carlightsettings, database = DataBaseName.staticdb)]
public class SysCarLightSettings
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// type, color, mask, position and rotation are TEXT, while intensity and range are REAL held
    /// as float.
    /// </summary>
    [Column(columnName = "type", columnType = ColumnType.TEXT)]
    public string type { get; set; }

    [Column(columnName = "intensity", columnType = ColumnType.REAL)]
    public float intensity { get; set; }

    [Column(columnName = "range", columnType = ColumnType.REAL)]
    public float range { get; set; }

    [Column(columnName = "color", columnType = ColumnType.TEXT)]
    public string color { get; set; }

    [Column(columnName = "mask", columnType = ColumnType.TEXT)]
    public string mask { get; set; }

    [Column(columnName = "position", columnType = ColumnType.TEXT)]
    public string position { get; set; }

    [Column(columnName = "rotation", columnType = ColumnType.TEXT)]
    public string rotation { get; set; }
}

//车辆高清模型换色通道设置
[Table(tableName = TableName.sys_carhighmodelcolorsettings, database = DataBaseName.staticdb)]
public class SysCarHighModelColorSettings
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// Each of the five slots here pairs a colorN column with a btn_colorN column, so adding a slot
    /// means adding two properties.
    /// </summary>
    [Column(columnName = "color1", columnType = ColumnType.TEXT)]
    public string color1 { get; set; }

    [Column(columnName = "btn_color1", columnType = ColumnType.TEXT)]
    public string btn_color1 { get; set; }

    [Column(columnName = "color2", columnType = ColumnType.TEXT)]
    public string color2 { get; set; }

    [Column(columnName = "btn_color2", columnType = ColumnType.TEXT)]
    public string btn_color2 { get; set; }

    [Column(columnName = "color3", columnType = ColumnType.TEXT)]
    public string color3 { get; set; }

    [Column(columnName = "btn_color3", columnType = ColumnType.TEXT)]
    public string btn_color3 { get; set; }

    [Column(columnName = "color4", columnType = ColumnType.TEXT)]
    public string color4 { get; set; }

    [Column(columnName = "btn_color4", columnType = ColumnType.TEXT)]
    public string btn_color4 { get; set; }

    [Column(columnName = "color5", columnType = ColumnType.TEXT)]
    public string color5 { get; set; }

    [Column(columnName = "btn_color5", columnType = ColumnType.TEXT)]
    public string btn_color5 { get; set; }
}

//车辆低清模型换色通道设置
[Table(tableName = TableName.sys_carlowmodelcolorsettings, database = DataBaseName.staticdb)]
public class SysCarLowModelColorSettings
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// The low-model table holds only color1 to color5, without the btn_colorN columns of the
    /// high-model table.
    /// </summary>
    [Column(columnName = "color1", columnType = ColumnType.TEXT)]
    public string color1 { get; set; }

    [Column(columnName = "color2", columnType = ColumnType.TEXT)]
    public string color2 { get; set; }

    [Column(columnName = "color3", columnType = ColumnType.TEXT)]
    public string color3 { get; set; }

    [Column(columnName = "color4", columnType = ColumnType.TEXT)]
    public string color4 { get; set; }

    [Column(columnName = "color5", columnType = ColumnType.TEXT)]
    public string color5 { get; set; }
}

//--成就配置表--
[Table(tableName = TableName.achievement, database = DataBaseName.staticdb)]
public class Achievement
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// content and rewardcontent are TEXT, while num and totalnum are separate ints with no
    /// ordering enforced between them here.
    /// </summary>
    [Column(columnName = "content", columnType = ColumnType.TEXT)]
    public string content { get; set; }

    [Column(columnName = "num", columnType = ColumnType.INTEGER)]
    public int num { get; set; }

    [Column(columnName = "totalnum", columnType = ColumnType.INTEGER)]
    public int totalnum { get; set; }

    [Column(columnName = "rewardcontent", columnType = ColumnType.TEXT)]
    public string rewardcontent { get; set; }

    /// <summary>
    /// rewardtype is TEXT, while rewardid and rewardnum are INTEGER columns held as int.
    /// </summary>
    [Column(columnName = "rewardtype", columnType = ColumnType.TEXT)]
    public string rewardtype { get; set; }

    [Column(columnName = "rewardid", columnType = ColumnType.INTEGER)]
    public int rewardid { get; set; }

    [Column(columnName = "rewardnum", columnType = ColumnType.INTEGER)]
    public int rewardnum { get; set; }

    /// <summary>
    /// iscomplete and isgain are two independent bool columns declared REAL.
    /// </summary>
    [Column(columnName = "iscomplete", columnType = ColumnType.REAL)]
    public bool iscomplete { get; set; }

    [Column(columnName = "isgain", columnType = ColumnType.REAL)]
    public bool isgain { get; set; }
}

//--里程排行榜--
[Table(tableName = TableName.st_rank_mileage, database = DataBaseName.staticdb)]
public class StMileageRank
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    /// <summary>
    /// StMileageRank stores rank as an INTEGER column next to mileage. Nothing here computes rank
    /// from mileage.
    /// </summary>
    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    [Column(columnName = "mileage", columnType = ColumnType.INTEGER)]
    public int mileage { get; set; }

    [Column(columnName = "rank", columnType = ColumnType.INTEGER)]
    public int rank { get; set; }
}

//--战力排行榜--
[Table(tableName = TableName.st_rank_fightpoint, database = DataBaseName.staticdb)]
public class StFightPointRank
{
    //主键
    [Column(columnName = "id", columnType = ColumnType.INTEGER, PrimaryKey = true)]
    public int id { get; set; }

    [Column(columnName = "name", columnType = ColumnType.TEXT)]
    public string name { get; set; }

    /// <summary>
    /// car is TEXT and quality is INTEGER on the same row, both alongside fightpoint and rank.
    /// </summary>
    [Column(columnName = "car", columnType = ColumnType.TEXT)]
    public string car { get; set; }

    [Column(columnName = "quality", columnType = ColumnType.INTEGER)]
    public int quality { get; set; }

    [Column(columnName = "fightpoint", columnType = ColumnType.INTEGER)]
    public int fightpoint { get; set; }

    [Column(columnName = "rank", columnType = ColumnType.INTEGER)]
    public int rank { get; set; }
}

//--结算传值--
public class SettlementData
{
    /// <summary>
    /// SettlementData carries no Table attribute, so it is not mapped to a table. It only groups
    /// records and values in public fields.
    /// </summary>
    public PlayerInfo playerinfo;
    public StMapInfo stMapInfo;
    public DyMapInfo dyMapInfo;
    public StCarInfo stCarInfo;
    public DyCarInfo dyCarInfo;
    public StRoleInfo stRoleInfo;
    public DyRoleInfo dyRoleInfo;
    /// <summary>
    /// money, time and rank are plain ints placed after the record references. Swapping two of
    /// these arguments in a constructor call still compiles and fills the wrong fields.
    /// </summary>
    public int money;
    public int time;
    public int rank;

    /// <summary>
    /// The constructor takes all ten values in field order and stores each one as given, with no
    /// null checks. A null record argument leaves that field null.
    /// </summary>
    public SettlementData(PlayerInfo _playerinfo, StMapInfo _stMapInfo, DyMapInfo _dyMapInfo, StCarInfo _stCarInfo, DyCarInfo _dyCarInfo, StRoleInfo _stRoleInfo, DyRoleInfo _dyRoleInfo, int _money, int _time, int _rank)
    {
        // For the record classes in this file, the fields keep the same object references the
        // caller passed, so changes made through either side show on both.
        playerinfo = _playerinfo;
        stMapInfo = _stMapInfo;
        dyMapInfo = _dyMapInfo;
        stCarInfo = _stCarInfo;
        dyCarInfo = _dyCarInfo;
        stRoleInfo = _stRoleInfo;
        dyRoleInfo = _dyRoleInfo;
        money = _money;
        time = _time;
        rank = _rank;
    }
}
