/*
 * Holds the state of one race in static fields and builds the race scene. StartGame stores the
 * map, car and role records, resets RaceManager's counters and loads "MainGame" through the
 * loading screen. When this component starts in scene index 4, Start clears the static lists and
 * GameInit builds the scene, effects, player car, AI cars, level data, camera, lights, minimap and
 * UI in that order. RaceManager reads the car lists and counters each frame while isGaming is
 * true, and SetData hands the stored records to a SettlementData when the race ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameManager : GameCtrlBase
{
    /// <summary>
    /// Set in Start; NPCSpawnManager and RaceManager reach this object's named roots through it.
    /// </summary>
    public static GameManager instance;
    public static CarCtrl currentCar = null;
    /// <summary>
    /// One entry per opponent loaded by InitCarAI; RaceManager hides each through DestroyAllCars at
    /// the end of a race.
    /// </summary>
    public static List<CarAICtrl> carAIs = new List<CarAICtrl>();
    /// <summary>
    /// Holds the player car first, because InitCar runs before InitCarAI. RaceManager re-sorts the
    /// list every frame and removes the last entry after each knock-out round.
    /// </summary>
    public static List<CarBase> cars = new List<CarBase>();
    /// <summary>
    /// Cars that have finished all laps, in finishing order; a car listed here takes its rank from
    /// its position in this list instead of its sorted position.
    /// </summary>
    public static List<CarBase> carRanks = new List<CarBase>();
    public static bool isGaming = false;
    public static bool isFirstGame = true;
    public static int laps = 1;
    public static float knockOutStartTime = 0;  // 淘汰开始的时间,0表示未开始
    public static float knockOutTime = 15;// 15秒
    public static int knockOutTimes = 5;  // 5轮
    public static int maxKnockOutTimes = 5;
    /// <summary>
    /// Seconds allowed in TimeLimit and Crash modes; InitLevelData overwrites it from the map
    /// record. The start time below uses 0 to mean the timer has not started.
    /// </summary>
    public static float timeLimit = 180;
    public static float timeLimitStartTime = 0;
    /// <summary>
    /// A Crash race meets its target only when this count reaches 30.
    /// </summary>
    public static int playerCrashItemNum = 0;
    public static int aiCrashItemNum = 0;

    public int levelId = 2;
    public int carId = 1;
    public int playId;
    public static GameType gameType;

    public static PlayerInfo playerInfo;
    // 地图信息
    public static StMapInfo stMapInfo;
    public static DyMapInfo dyMapInfo;
    // 车辆信息
    public static StCarInfo stCarInfo;
    public static DyCarInfo dyCarInfo;
    // 角色信息
    public static StRoleInfo stRoleInfo;
    public static DyRoleInfo dyRoleInfo;

    /// <summary>
    /// One parsed array per opponent: index 0 is a flag letter, index 1 goes to the AI's InitCar,
    /// and index 2 is the car id.
    /// </summary>
    public static List<string[]> enemyInfos = new List<string[]>();
    public static List<GameObject> aiInfos = new List<GameObject>();

    public enum GameType { Racing, Chase, KnockOut, Crash, TimeLimit }

    public static GameObject snow = null;
    public static GameObject gamebgm = null;

    public static bool isPauseToMainmenu = false;
    public static bool isTestDriveMode = false;

    void Start()
    {
        // The static fields survive scene loads, so Start resets the lists; without this they
        // would still hold the previous race's cars.
        instance = this;
        // Keeps the device screen from dimming during a race.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        currentCar = null;
        carAIs = new List<CarAICtrl>();
        cars = new List<CarBase>();
        carRanks = new List<CarBase>();
        enemyInfos = new List<string[]>();
        aiInfos = new List<GameObject>();
        snow = null;

        // The scene is only built when the loaded level index is 4.
        if (Application.loadedLevel == 4)
        {
            MessageBoxCtrl.parent = this["uiroot"].target.gameObject;
            GameInit();
        }
    }

    /// <summary>
    /// Runs before the race scene exists: it keeps the records in statics so GameInit can read them
    /// after the load, and resets RaceManager's counters first.
    /// </summary>
    public static void StartGame(PlayerInfo _playerInfo, StMapInfo _stMapInfo, DyMapInfo _dyMapInfo, StCarInfo _stCarInfo, DyCarInfo _dyCarInfo, StRoleInfo _stRoleInfo, DyRoleInfo _dyRoleInfo)
    {
        playerInfo = _playerInfo;
        stMapInfo = _stMapInfo;
        dyMapInfo = _dyMapInfo;
        stCarInfo = _stCarInfo;
        dyCarInfo = _dyCarInfo;
        stRoleInfo = _stRoleInfo;
        dyRoleInfo = _dyRoleInfo;

        RaceManager.InitGameData();

        Loading.LoadingSceneName = "MainGame";
        Loading.EnterLoadingScene();
    }

    /// <summary>
    /// The order matters for the car list: InitCar adds the player before InitCarAI adds the
    /// opponents, so cars[0] is the player until re-sorting.
    /// </summary>
    void GameInit()
    {
        InitScene();
        InitRenderSettings();
        InitSceneEffect();
        InitCar();
        InitCarAI();
        InitLevelData();
        InitCamera();
        InitCarLight();
        InitMiniMap();
        InitUI();
    }

    /// <summary>
    /// 根据 StMapInfo 信息给关卡相关数据赋值
    /// </summary>
    void InitLevelData()
    {
        // An unmatched type string leaves gameType at its previous value, because the field is
        // static and is not reset here.
        switch (stMapInfo.type)
        {
            case "Racing":
                gameType = GameType.Racing;
                break;

            case "Chase":
                gameType = GameType.Chase;
                break;

            case "KnockOut":
                gameType = GameType.KnockOut;
                break;

            case "Crash":
                gameType = GameType.Crash;
                break;

            case "TimeLimit":
                gameType = GameType.TimeLimit;
                break;
        }
        laps = stMapInfo.laps;
        timeLimit = stMapInfo.timelimit;
        // The knock-out and crash counters are reset for every race, because their static values
        // would otherwise carry over from the last one.
        knockOutStartTime = 0f;
        knockOutTime = 15f;
        knockOutTimes = 5;
        maxKnockOutTimes = 5;
        timeLimitStartTime = 0f;
        playerCrashItemNum = 0;
        aiCrashItemNum = 0;
    }

    /// <summary>
    /// 初始化当前关卡渲染设置
    /// </summary>
    void InitRenderSettings()
    {
        RenderSettingManager.InitRenderSetting(stMapInfo.st_id);
    }

    /// <summary>
    /// 场景初始化工作
    /// </summary>
    void InitScene()
    {
        // The scene prefab is chosen by st_id and the play prefab by id; for example, st_id 3
        // loads "Scene3".
        GameObject scene = Tools.LoadDataObject(this["sceneroot"].target.gameObject, DataType.Scene, string.Format("Scene{0}", stMapInfo.st_id));
        scene.name = "Scene";
        GameObject play = NGUITools.AddChild(this["sceneroot"].target.gameObject, Resources.Load<GameObject>(string.Format("Scene/Play/Play{0}", stMapInfo.id)));
        play.name = "Play";
    }

    /// <summary>
    /// 场景特效初始化
    /// </summary>
    void InitSceneEffect()
    {
        // Only map st_id 8 gets snow. It is parented to the main camera so it follows the view, 3
        // units up and 10 units ahead.
        if (stMapInfo.st_id == 8)
        {
            // 雪特效
            snow = Tools.LoadDataObject(this["sceneroot"].target.gameObject, DataType.Effect, "Snow");
            snow.name = "Snow";
            snow.transform.parent = Camera.main.transform;
            snow.transform.localPosition = new Vector3(0, 3, 10);
            snow.transform.localEulerAngles = new Vector3(90, 90, 0);
        }
    }

    /// <summary>
    /// 加载玩家车辆
    /// </summary>
    void InitCar()
    {
        GameObject car = Tools.LoadDataObject(this["carroot"].target.gameObject, DataType.Car, string.Format("Car{0}", stCarInfo.id));
        car.transform.localScale = Vector3.one * 2f;
        car.name = "Car";
        car.GetComponent<CarCtrl>().enabled = true;
        // currentCar is set and added to cars before the car's own InitCar runs.
        currentCar = car.GetComponent<CarCtrl>();
        cars.Add(currentCar);
        car.GetComponent<CarCtrl>().InitCar();
        // Locks the rigidbody's X and Z position.
        car.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
    }

    /// <summary>
    /// 加载对手车辆
    /// </summary>
    void InitCarAI()
    {
        GameObject car;
        // The map record has five opponent slots; a slot holding the text "null" is skipped.
        string[] enemyInfoArray = new string[5] { stMapInfo.enemy_1, stMapInfo.enemy_2, stMapInfo.enemy_3, stMapInfo.enemy_4, stMapInfo.enemy_5 };
        string[] enemyInfo = null;
        bool isRush = false;
        bool isNitrogen = false;

        for (int i = 0; i < enemyInfoArray.Length; i++)
        {
            if (enemyInfoArray[i].Equals("null")) continue;
            enemyInfo = Tools.ParseEnemyInfo(enemyInfoArray[i]);
            enemyInfos.Add(enemyInfo);
            // The first slot always rushes, and later slots rush only with flag "B". Nitrogen
            // needs both slot 0 and flag "N". For example, slot 0 with "N" gets both, while slot 2
            // with "N" gets neither.
            isRush = enemyInfo[0].Equals("B") || i == 0;
            isNitrogen = enemyInfo[0].Equals("N") && i == 0;
            car = Tools.LoadDataObject(this["carroot"].target.gameObject, DataType.Car, string.Format("Car{0}", enemyInfo[2]));
            car.transform.localScale = Vector3.one * 2f;
            car.name = "CarAI";
            car.GetComponent<CarAICtrl>().enabled = true;
            carAIs.Add(car.GetComponent<CarAICtrl>());
            cars.Add(car.GetComponent<CarAICtrl>());
            // enemyInfo[2] is parsed as an int to fetch the car record, so a non-numeric id throws
            // here.
            car.GetComponent<CarAICtrl>().InitCar(isRush, isNitrogen, enemyInfo[1], LocalDataService.GetStCarInfoById(int.Parse(enemyInfo[2])), "D");
            car.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        }
    }

    /// <summary>
    /// 比赛镜头初始化
    /// </summary>
    void InitCamera()
    {
        CarCamera.instance.InitGameCamera();
    }

    /// <summary>
    /// 导入对应关卡 CarLight 预设
    /// </summary>
    void InitCarLight()
    {
        GameObject carLight = Tools.LoadDataObject(this["sceneroot"].target.gameObject, DataType.CarLight, "Light");
        CarLightSettingManager.InitCarLightSetting(stMapInfo.st_id, carLight.GetComponent<Light>());
    }

    /// <summary>
    /// 加载UI
    /// </summary>
    void InitUI()
    {
        MainGameUICtrl.OpenMainGameUICtrl(this["uiroot"].target.gameObject);
    }

    /// <summary>
    /// 加载小地图
    /// </summary>
    void InitMiniMap()
    {
        MiniMapManager.OpenMiniMap(this["minimaproot"].target.gameObject, stMapInfo.st_id);
    }

    /// <summary>
    /// 隐藏对手车辆
    /// </summary>
    public void DestroyAllCars()
    {
        // Deactivates each opponent's object instead of destroying it.
        foreach (CarAICtrl car in carAIs)
        {
            NGUITools.SetActive(car.gameObject, false);
        }
    }

    /// <summary>
    /// 传入本局赛事相关的所有数据
    /// </summary>
    /// <param name="sd"></param>
    public static void SetData(SettlementData sd)
    {
        // Assigns the stored map, car, role and player records to sd for the result screens.
        sd.playerinfo = playerInfo;
        // 地图信息
        sd.stMapInfo = stMapInfo;
        sd.dyMapInfo = dyMapInfo;
        // 车辆信息
        sd.stCarInfo = stCarInfo;
        sd.dyCarInfo = dyCarInfo;
        // 角色信息
        sd.stRoleInfo = stRoleInfo;
        sd.dyRoleInfo = dyRoleInfo;
    }

    void OnDestroy()
    {
        // Releases assets left unreferenced once the race scene is torn down.
        Resources.UnloadUnusedAssets();
    }
}
