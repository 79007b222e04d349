/*
 * Exposes the local database as static methods, each forwarding to one generic LocalDataDAO call
 * with the record type as the type argument. It covers cars, components, maps, roles, the player,
 * settings, achievements and rankings. Most methods are single pass-throughs. DeleteDyCarInfo and
 * UpdateComponentInfoById first read a full record and then hand it to an id-based DAO call.
 * Nothing is cached here, so every call goes to the DAO.
 */
using UnityEngine;

/// <summary>
/// 数据层：本地数据服务，向外提供接口
/// </summary>
public class LocalDataService : MonoBehaviour
{
    //通过ID得到车辆基础属性
    public static StCarInfo GetStCarInfoById(int id)
    {
        // Car base data uses a dedicated DAO query, unlike the dynamic car lookup below, which
        // uses the generic GetObjectInfoById.
        return LocalDataDAO.GetObjectStCarInfoById<StCarInfo>(id);
    }

    //通过ID得到动态车辆属性
    public static DyCarInfo GetDyCarInfoById(int id)
    {

        return LocalDataDAO.GetObjectInfoById<DyCarInfo>(id);
    }
    //通过STID得到动态车辆属性
    public static DyCarInfo GetDyCarInfoByStId(int st_id)
    {

        // Filters on the st_id column, so the argument is not the row's own id.
        return LocalDataDAO.GetObjectDyCarInfoByStId<DyCarInfo>(st_id);
    }

    //通过Quality得到一条车辆属性
    public static StCarInfo GetStCarInfoByQuality(string quality)
    {
        // Returns one record; if several rows share the quality text, LocalDataDAO decides which
        // one comes back.
        return LocalDataDAO.GetObjectInfoByQuality<StCarInfo>(quality);
    }

    //插入一条动态车辆属性
    public static void InsertDyCarInfo(DyCarInfo dyCarInfo)
    {
        LocalDataDAO.InsertObjects<DyCarInfo>(dyCarInfo);
    }

    //更新动态车辆属性
    public static void UpdateDyCar(DyCarInfo dyCarInfo)
    {
        // Passes the caller's whole record to the id-based DAO update; nothing is merged with the
        // stored row here.
        LocalDataDAO.UpdateObjectsById<DyCarInfo>(dyCarInfo);
    }

    //通过stid删除一条动态属性
    public static void DeleteDyCarInfo(int stid)
    {
        // The argument is an st_id, not a row id. The matching record is fetched first, and that
        // record, carrying its own id, is handed to the delete. Example: DeleteDyCarInfo(3)
        // removes the dynamic car whose st_id is 3.
        DyCarInfo dyCarInfo = GetDyCarInfoByStId(stid);
        LocalDataDAO.DeleteObjectsById<DyCarInfo>(dyCarInfo);
    }

    //得到所有车辆基础属性
    public static StCarInfo[] GetAllStCarInfo()
    {
        // Returns every row through the generic GetAllObjects, as every GetAll method here does
        // except the two ranking ones.
        return LocalDataDAO.GetAllObjects<StCarInfo>();
    }

    //得到所有车辆动态属性
    public static DyCarInfo[] GetAllDyCarInfo()
    {
        return LocalDataDAO.GetAllObjects<DyCarInfo>();
    }


    //得到所有配件信息
    public static ComponentInfo[] GetAllComponentInfo()
    {
        return LocalDataDAO.GetAllObjects<ComponentInfo>();
    }
    
    //by 图纸ID获得配件信息
    public static ComponentInfo GetComponentInfoById(int id)
    {
        // Uses a ComponentInfo-specific query rather than the generic id lookup used for roles and
        // settings.
        return LocalDataDAO.GetObjectComponentInfoById<ComponentInfo>(id);
    }

    //by 车基础表唯一ID获得配件信息
    public static ComponentInfo GetObjectComponentInfoBycarStId(int car_stid)
    {
        // Filters on the car_stid column and returns a single record.
        return LocalDataDAO.GetObjectComponentInfoBycarStId<ComponentInfo>(car_stid);
    }

    //by type 获得配件信息
    public static ComponentInfo[] GetComponentInfosByType(string type)
    {
        // This method and GetAllSoulCInfosByType both take a type string but call different DAO
        // queries; the difference between them lies in LocalDataDAO.
        return LocalDataDAO.GetObjectComponentInfosByType<ComponentInfo>(type);
    }

    //by type 获得配件信息
    public static ComponentInfo[] GetAllSoulCInfosByType(string type)
    {
        return LocalDataDAO.GetObjectAllComInfosByType<ComponentInfo>(type);
    }
    
    public static ComponentInfo[] GetSoulAllInfos()
    {
        // Takes no filter argument; the selection is fixed inside the DAO query, as in
        // GetComponentPAllInfos.
        return LocalDataDAO.GetObjectSoulAllInfos<ComponentInfo>();
    }


    /// <summary>
    ///  e(p)component 图纸
    /// </summary>
    public static ComponentInfo[] GetComponentPAllInfos()
    {
        return LocalDataDAO.GetObjectComponentPAllInfos<ComponentInfo>();
    }

    //通过图纸id
    public static void UpdateComponentInfoById(int id, int num)
    {
        // Read-modify-write: the stored row is read, only num is replaced, and the record goes
        // back with its other columns as read. Example: UpdateComponentInfoById(12, 5) leaves row
        // 12 unchanged except num, which becomes 5.
        ComponentInfo comInfo = GetComponentInfoById(id);
        comInfo.num = num;
        LocalDataDAO.UpdateObjectsById<ComponentInfo>(comInfo);
    }



    //得到所有地图信息
    public static StMapInfo[] GetAllStMapInfo()
    {
        return LocalDataDAO.GetAllObjects<StMapInfo>();
    }
    //得到所有动态地图信息
    public static DyMapInfo[] GetAllDyMapInfo()
    {
        return LocalDataDAO.GetAllObjects<DyMapInfo>();
    }

    //通过ID得到地图信息
    public static StMapInfo GetStMapInfoById(int id)
    {
        return LocalDataDAO.GetObjectStMapInfoById<StMapInfo>(id);
    }
    //通过ID获取动态地图信息
    public static DyMapInfo GetDyMapInfoById(int id)
    {
        return LocalDataDAO.GetObjectDyMapInfoById<DyMapInfo>(id);
    }
    //通过State得到地图信息
    public static DyMapInfo GetDyMapInfoByState(int state)
    {
        // Returns a single DyMapInfo for the state even if several maps share it; the DAO makes
        // the choice.
        return LocalDataDAO.GetObjectInfoByState<DyMapInfo>(state);
    }
    //更改地图动态信息
    public static void UpdateDyMap(DyMapInfo dyMapInfo)
    {
        LocalDataDAO.UpdateObjectsById<DyMapInfo>(dyMapInfo);
    }

    //通过ID得到角色基础属性
    public static StRoleInfo GetStRoleById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StRoleInfo>(id);
    }

    //by 车id获得角色信息
    public static DyRoleInfo GetDyRoleById(int id)
    {
        // Uses the same generic id lookup as GetStRoleById, so the argument is the DyRoleInfo row
        // id and no car column is consulted.
        return LocalDataDAO.GetObjectInfoById<DyRoleInfo>(id);
    }
    //得到所有角色基础信息
    public static StRoleInfo[] GetAllStRoleInfo()
    {
        return LocalDataDAO.GetAllObjects<StRoleInfo>();
    }

    //得到所有动态角色信息
    public static DyRoleInfo[] GetAllDyRoleInfo()
    {
        return LocalDataDAO.GetAllObjects<DyRoleInfo>();
    }

    //更新动态角色表
    public static void UpdateDyRole(DyRoleInfo dyRoleInfo)
    {
        LocalDataDAO.UpdateObjectsById<DyRoleInfo>(dyRoleInfo);
    }

    //插入一条动态角色属性
    public static void InsertDyRoleInfo(DyRoleInfo dyRoleInfo)
    {
        // The type argument is inferred as DyRoleInfo from the parameter.
        LocalDataDAO.InsertObjects(dyRoleInfo);
    }
    //通过ID得到角色技能属性
    public static RoleSkillInfo GetRoleSkillInfoById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<RoleSkillInfo>(id);
    }

    //玩家信息
    //通过ID得到玩家属性
    public static PlayerInfo GetPlayerInfo()
    {
        // Always reads the record with id 1, so player data is a single row; callers re-read it on
        // each use, as Openning does.
        return LocalDataDAO.GetObjectInfoById<PlayerInfo>(1);
    }

    //通过ID保存玩家属
    public static void UpdatePlayerInfo(PlayerInfo playerInfo)
    {
        LocalDataDAO.UpdateObjectsById<PlayerInfo>(playerInfo);
    }

    //通过ID得到搜索属性
    public static Search GetSearchInfoId()
    {
        // Search settings are likewise a single row fixed at id 1.
        return LocalDataDAO.GetObjectInfoById<Search>(1);
    }
    //通过ID保存搜索属性
    public static void UpdateSearchInfo(Search search)
    {
        LocalDataDAO.UpdateObjectsById<Search>(search);
    }

    //by 玩具基础属性表
    public static StProp GetStPropInfoId(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StProp>(id);
    }

    //by 玩具id动态属性表
    public static DyProp GetDyPropById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<DyProp>(id);
    }

    //by 玩具id动态属性表
    public static void UpdatePropInfo(DyProp prop)
    {
        LocalDataDAO.UpdateObjectsById<DyProp>(prop);
    }

    public static DyProp[] GetDyPropAllInfos()
    {
        // Uses a dedicated DAO query rather than GetAllObjects for the dynamic prop table.
        return LocalDataDAO.GetObjectDyPropAllInfos<DyProp>();
    }

    //通过ID得到教学步骤属性
    public static Teachstep GetTeachstep()
    {
        // Teaching progress is also kept in one row, id 1.
        return LocalDataDAO.GetObjectInfoById<Teachstep>(1);
    }

    //通过ID保存教学步骤属性
    public static void UpdateTeachstep(Teachstep teachstep)
    {
        LocalDataDAO.UpdateObjectsById<Teachstep>(teachstep);
    }

    // 对话信息
    //from myconversation mapId = client_status
    public static Conversation[] GetConversationsByMapID(int mapId, int state)
    {
        // Both mapId and state go into the query, and every matching conversation comes back in an
        // array.
        return LocalDataDAO.GetObjectConversationsByMapId<Conversation>(mapId, state);
    }
    public static Conversation GetConversationByID(int id)
    {
        return LocalDataDAO.GetObjectConversationById<Conversation>(id);
    }
    public static void UpdateConversation(Conversation conv)
    {
        LocalDataDAO.UpdateObjectsById<Conversation>(conv);
    }

    //画质优化
    public static SysRenderSettings GetSysRenderSettingsById(int id)
    {
        // Each settings table here is read by an id the caller chooses, through the same generic
        // lookup.
        return LocalDataDAO.GetObjectInfoById<SysRenderSettings>(id);
    }

    //小地图优化
    public static SysMiniMapSettings GetSysMiniMapSettingsById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<SysMiniMapSettings>(id);
    }

    //光照亮度
    public static SysCarLightSettings GetSysCarLightSettingsById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<SysCarLightSettings>(id);
    }

    //高模颜色
    public static SysCarHighModelColorSettings GetSysCarHighModelColorSettingsById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<SysCarHighModelColorSettings>(id);
    }

    //低模颜色
    public static SysCarLowModelColorSettings GetSysCarLowModelColorSettingsById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<SysCarLowModelColorSettings>(id);
    }

    #region 成就系统相关

    /// <summary>
    /// 获取所有成就的信息
    /// </summary>
    /// <returns>成就信息数组</returns>
    public static Achievement[] GetAllAchievements()
    {
        // Reads every achievement row; changes go back one record at a time through
        // UpdateAchievement.
        return LocalDataDAO.GetAllObjects<Achievement>();
    }

    /// <summary>
    /// 更新成就信息
    /// </summary>
    public static void UpdateAchievement(Achievement achievement)
    {
        LocalDataDAO.UpdateObjectsById<Achievement>(achievement);
    }

    /// <summary>
    /// 通过平台ID，获得对应的占星战力排名信息
    /// </summary>
    /// <param name="id">平台ID</param>
    /// <returns>根据平台ID读取到的排名信息</returns>
    public static StFightPointRank GetStFightPointRankById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StFightPointRank>(id);
    }

    /// <summary>
    /// 通过平台ID，获得对应的全球里程排名信息
    /// </summary>
    /// <param name="id">平台ID</param>
    /// <returns>根据平台ID读取到的排名信息</returns>
    public static StMileageRank GetStMileageRankById(int id)
    {
        return LocalDataDAO.GetObjectInfoById<StMileageRank>(id);
    }

    /// <summary>
    /// 获取所有的占星战力排名的信息
    /// </summary>
    /// <returns>按照ID排序的排名信息数组</returns>
    public static StFightPointRank[] GetAllStFightPointRanks()
    {
        // Of the GetAll methods here, only the two ranking ones use an ordered DAO query instead
        // of GetAllObjects.
        return LocalDataDAO.GetObjectsInfoByIdsOrder<StFightPointRank>();
    }

    /// <summary>
    /// 获取所有的全球里程排名的信息
    /// </summary>
    /// <returns>按照ID排序的排名信息数组</returns>
    public static StMileageRank[] GetAllStMileageRanks()
    {
        return LocalDataDAO.GetObjectsInfoByIdsOrder<StMileageRank>();
    }

    /// <summary>
    /// 插入占星战力排名信息
    /// </summary>
    /// <param name="fpRank">占星战力排名信息</param>
    public static void InsertStFightPointRank(StFightPointRank fpRank)
    {
        // Rankings are inserted and updated one record per call; there is no batch path here.
        LocalDataDAO.InsertObjects<StFightPointRank>(fpRank);
    }

    /// <summary>
    /// 插入全球里程排名信息
    /// </summary>
    /// <param name="mRank">全球里程排名信息</param>
    public static void InsertStMileageRank(StMileageRank mRank)
    {
        LocalDataDAO.InsertObjects<StMileageRank>(mRank);
    }

    /// <summary>
    /// 更新排名表的占星战力排名信息
    /// </summary>
    /// <param name="fpRank">占星战力排名的信息</param>
    public static void UpdateStFightPointRank(StFightPointRank fpRank)
    {
        LocalDataDAO.UpdateObjectsById<StFightPointRank>(fpRank);
    }

    /// <summary>
    /// 更新排名表全球里程排名信息
    /// </summary>
    /// <param name="mRank">全球里程排名的信息</param>
    public static void UpdateStMileageRank(StMileageRank mRank)
    {
        LocalDataDAO.UpdateObjectsById<StMileageRank>(mRank);
    }

    /// <summary>
    /// 通过名字，获得对应的占星战力排名信息
    /// </summary>
    /// <returns>根据name名字读取到的占星战力信息</returns>
    public static StFightPointRank GetMyStFightPointRank(string name)
    {
        // Looks up by name and returns one record, so for duplicate names LocalDataDAO picks the
        // row.
        return LocalDataDAO.GetObjectInfoByName<StFightPointRank>(name);
    }
    /// <summary>
    /// 通过名字，获得对应的全球里程排名信息
    /// </summary>
    /// <returns>根据name名字读取到的里程排名信息</returns>
    public static StMileageRank GetMyStMileageRank(string name)
    {
        return LocalDataDAO.GetObjectInfoByName<StMileageRank>(name);
    }
    /// <summary>
    /// 根据占星战力查找对应的占星战力信息
    /// </summary>
    /// <param name="fightPoint">查找的战力</param>
    /// <returns>排名信息</returns>
    public static StFightPointRank GetStFightPointRankByFightPoint(int fightPoint)
    {
        // Matches a fight point value, not an id, and returns one record.
        return LocalDataDAO.GetObjectInfoByFightPoint<StFightPointRank>(fightPoint);
    }
    /// <summary>
    /// 根据全球里程查找对应的全球里程信息
    /// </summary>
    /// <param name="mileage">查找的全球里程</param>
    /// <returns>排名信息</returns>
    public static StMileageRank GetStMileageRankByMileage(int mileage)
    {
        // Same lookup by value, for mileage.
        return LocalDataDAO.GetObjectInfoByMileage<StMileageRank>(mileage);
    }

    #endregion
}
