/*
 * Runs the main garage menu. It loads every car model into the 3D view, lets the player browse
 * cars by swipe, arrow buttons or a drag-to-pick quality selector, and shows the chosen car's
 * stats, price, level and combat number. Buying, star upgrades and colour changes write the
 * player's car records through LocalDataService, then refresh the panel with UpdateInterface,
 * CheckCarComponent and UpdateCombatnum, which most actions call in that order. carId, car and
 * hasCar are shared state: carId picks the static car, car holds its static record, and hasCar
 * holds the owned record or null. The panel slides out when another screen or the 3D close-up
 * opens, and it slides back through OpenMainMenuUI when that screen's callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuUICtrl : GameCtrlBase
{
    /// <summary>
    /// Set in Init, so other code reaches the panel that was initialised last.
    /// </summary>
    public static MainMenuUICtrl instance = null;
    /// <summary>
    /// Copied from playerInfo.roleid in Init. StartGame uses it for the role entries of
    /// mainMenuInfo.
    /// </summary>
    public int roleId = 1;
    /// <summary>
    /// True only while Init loads the recommendation and the car and role records. Init sets it to
    /// false after starting InitAllCars.
    /// </summary>
    private bool isFirst = true;
    public bool isMainMenuOn = true;
    /// <summary>
    /// StartGame fills this with six entries in a fixed order: a "rolehead" string with the role
    /// id, role name, role level, combat number, car name and car soul.
    /// </summary>
    public List<string> mainMenuInfo = new List<string>();
    public Vector3 lastPos = Vector3.zero;
    public Vector3 lastRot = Vector3.zero;
    public GameObject parentCar;
    /// <summary>
    /// Combat number from the last UpdateCombatnum call. Because it is static, it keeps its value
    /// across panel instances.
    /// </summary>
    public static int tcombatnum;
    private string btnName;
    /// <summary>
    /// Set when a touch begins on btn_C and cleared at the end of ClCanCheck. The touch-end branch
    /// of Update collapses the selector only while this is true.
    /// </summary>
    private bool touchIsUp;
    /// <summary>
    /// Screen position where a touch on carBoxCollider began. Update compares it with the release
    /// position to tell a swipe from a tap.
    /// </summary>
    private float initPosX;
    private float initPosY;
    /// <summary>
    /// True only for a touch that began on carBoxCollider. Update clears it on release.
    /// </summary>
    private bool isCar;

    /// <summary>
    /// True while the quality selector picks the car. UpdateInterface then looks the car up by
    /// quality letter instead of by carId. The arrow and jump methods reset it to false.
    /// </summary>
    private bool isDirection;
    public StCarInfo car;
    public DyCarInfo hasCar;
    public StRoleInfo roleInfo;
    public DyRoleInfo hasRoleInfo;
    public PlayerInfo playerInfo;
    /// <summary>
    /// Set to true when the closing slide of the bottom bar finishes. Update skips touch-begin
    /// handling while it is set.
    /// </summary>
    public bool isOut;
    /// <summary>
    /// Static id of the car on show. The arrows keep it between 1 and the static car count minus
    /// five.
    /// </summary>
    public int carId;

    /// <summary>
    /// Scratch list for Init's random pick among unowned cars with ids 10 to 18.
    /// </summary>
    private List<int> recommendedCarIds = new List<int>();
    /// <summary>
    /// Car models in load order. ChangeCar and InitAllCars reach a car at position id - 1, so a
    /// model's position must equal its static id minus one.
    /// </summary>
    private List<GameObject> carList = new List<GameObject>();

    /// <summary>
    /// Colour settings of the car last passed to CarColorSettingManager. InitCarColorBtn reads its
    /// button colours from here.
    /// </summary>
    private SysCarHighModelColorSettings sccs;
    /// <summary>
    /// The five model colour strings that match sccs. They are handed to
    /// Tools.ChangeCarHighModelColor.
    /// </summary>
    private string[] colors;

    public int lastFOV;

    /// <summary>
    /// True while the 3D close-up of the car is open. CloseMainMenuUI and OpenMainMenuUI branch on
    /// it.
    /// </summary>
    public bool isEnter3D;
    public static  bool isMenuToRole;

    /// <summary>
    /// Settings panel opened by ApplicationQuit. It is null while closed, which makes Escape toggle
    /// the panel.
    /// </summary>
    public static GameObject setup;
    /// <summary>
    /// Level id that Init reads for a car recommendation. Only levels 4 to 22 can give one, and
    /// Init sets this back to 0 once a recommendation is shown.
    /// </summary>
    public static int lastLevel;

    /// <summary>
    /// Must be true for Init to recommend a car. Init clears it after showing a recommendation.
    /// </summary>
    public static bool needRecommended;
    /// <summary>
    /// Set by TestDrive. Init restores it as the player's car on return from the drive.
    /// </summary>
    public static int testDriveCarId;

    /// <summary>
    /// Upgrade table filled in Start. It is indexed as [quality S, A, B, C as 0 to 3][stat speed,
    /// hp, mana][star band 0 to 3]. UpdateDyCarInfo adds the matching entry to each stat on every
    /// star gained.
    /// </summary>
    public static float[][][] data;
    /// <summary>
    /// When true, InitAllCars skips loading models and only places the current car.
    /// </summary>
    public bool isInit;

    /// <summary>
    /// Name of the selector button that is highlighted: "btn_" plus a quality letter.
    /// UpdateInterface reads character 4 as the letter.
    /// </summary>
    private string clSelectedName = "btn_C";
    /// <summary>
    /// False during ClCanCheck's delay. This stops drag highlighting until the collapse has
    /// finished.
    /// </summary>
    private bool clCanCheck = true;

    /// <summary>
    /// Instantiates the panel prefab under parent, adds it to UIManager.panels and runs Init at
    /// once. Unity only calls Start on the new object later.
    /// </summary>
    public static GameObject OpenMainMenuUICtrl(GameObject parent)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/MainMenuUIPanel"));
        // Name set explicitly so the object can be found under a fixed name.
        go.name = "MainMenuUIPanel";
        MainMenuUICtrl ctrl = go.GetComponent<MainMenuUICtrl>();
        UIManager.panels.Add(go);
        ctrl.Init();
        return go;
    }

    /// <summary>
    /// Order matters here. The 3D view is opened first, because InitAllCars parents models under
    /// its carList and moves its Camera3D. Next, player info is loaded and the test-drive and
    /// recommendation steps may overwrite carid. Only then are the car and role records read from
    /// the final carid.
    /// </summary>
    protected override void Init()
    {
        MainMenu3DUICtrl.OpenMainMenu3DUICtrl(UIManager.instance["3DUI"].target.gameObject);
        isFirst = true;
        // Reloads player info from storage, so all later steps start from the stored values.
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        instance = this;


        // Owning both car 15 and car 16 marks gift 2 as bought, saves that and hides the gift 2
        // button.
        if (LocalDataService.GetDyCarInfoByStId(15)!=null&&LocalDataService.GetDyCarInfoByStId(16)!=null)
        {
            UIManager.instance.playerInfo.isBuyGift2 = true;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            ReshowGiftButtons();
        }

        //试驾---------------------------
        if (GameManager.isTestDriveMode)
        {
            // Runs on return from a test drive. Clearing the flag first makes this act once. The
            // test car becomes the current car again, and a hint shows if that car is not owned or
            // has fewer than 9 stars.
            GameManager.isTestDriveMode = false;
            UIManager.instance.playerInfo.carid = testDriveCarId;
            carId = UIManager.instance.playerInfo.carid;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

            if (LocalDataService.GetDyCarInfoByStId(testDriveCarId)==null)
            {
                this["recommended1label"].Set("购买车辆可以\n显著提升战斗\n力以击败对手");
                this["recommended1"].Set(true);
            }
            else if(LocalDataService.GetDyCarInfoByStId(testDriveCarId).star<9)
            {
                this["recommended1label"].Set("强化车辆可以\n显著提升战斗\n力以击败对手");
                this["recommended1"].Set(true);
            }
        }

        //关卡推荐-----------------------
        if ((lastLevel > 3)&&needRecommended)
        {
            // Runs only after a level above 3 with needRecommended set. tCar is the player's
            // record of the level map's car, or null if that car is not owned.
            bool isRecommended = false;
            StMapInfo mapInfo = LocalDataService.GetStMapInfoById(lastLevel);
            DyCarInfo tCar = LocalDataService.GetDyCarInfoByStId(mapInfo.st_carid);
            int recommendedCarId = 0;

            recommendedCarIds.Clear();

            // Levels 4 to 14 recommend buying. If the map's car is not owned, that car is picked;
            // otherwise a random unowned car among ids 10 to 18 is picked. Example: map car owned
            // and only ids 12 and 17 unowned, so one of those two is chosen. If all of 10 to 18
            // are owned, nothing is shown and both flags keep their values.
            if (lastLevel>=4 && lastLevel<=14)
            {
                //购买推荐车辆------
                if (tCar==null)
                {
                    isRecommended = true;
                    recommendedCarId = mapInfo.st_carid;
                    this["recommended1label"].Set("购买车辆可以\n显著提升战斗\n力以击败对手");
                }
                else
                {
                    for (int i =10; i < 19; i++)
                    {
                        if (LocalDataService.GetDyCarInfoByStId(i) == null)
                        {
                            recommendedCarIds.Add(i);
                        }
                    }

                    if (recommendedCarIds.Count != 0)
                    {
                        isRecommended = true;
                        recommendedCarId = recommendedCarIds[UnityEngine.Random.Range(0, recommendedCarIds.Count)];
                        this["recommended1label"].Set("购买车辆可以\n显著提升战斗\n力以击败对手");
                    }
                    
                }
            }
            else if (lastLevel >= 15 && lastLevel <= 22)
            {
                //强化推荐车辆------
                if (tCar == null)
                {
                    // Levels 15 to 22 only look at the map's car. It is recommended for buying if
                    // not owned, or for upgrading if owned with fewer than 9 stars.
                    isRecommended = true;
                    recommendedCarId = mapInfo.st_carid;
                    this["recommended1label"].Set("购买车辆可以\n显著提升战斗\n力以击败对手");
                }
                else if (tCar.star<9)
                {
                    isRecommended = true;
                    recommendedCarId = mapInfo.st_carid;
                    this["recommended1label"].Set("强化车辆可以\n显著提升战斗\n力以击败对手");
                }
            }


            if (isRecommended)
            {
                // The recommended car becomes the current car and is saved. Setting lastLevel to 0
                // and needRecommended to false keeps the hint from showing again on the next Init.
                UIManager.instance.playerInfo.carid = recommendedCarId;
                carId = UIManager.instance.playerInfo.carid;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                this["recommended1"].Set(true);
                lastLevel = 0;
                needRecommended = false;
            }
        }


        // Read after the steps above, so it reflects any carid they changed.
        roleId = UIManager.instance.playerInfo.roleid;
        carId = UIManager.instance.playerInfo.carid;
        car = LocalDataService.GetStCarInfoById(carId);
        // Null when the player does not own the car. Many methods branch on hasCar == null.
        hasCar = LocalDataService.GetDyCarInfoByStId(car.id);
        roleInfo = LocalDataService.GetStRoleById(roleId);
        hasRoleInfo = LocalDataService.GetDyRoleById(roleId);

        // The coroutine runs the model loading right away. It places the current car and the
        // camera only after the next fixed update.
        StartCoroutine(InitAllCars());

        isFirst = false;
        
        this["teamname"].Set(UIManager.instance.playerInfo.teamname);

        this["gift1btn"].Set(!UIManager.instance.playerInfo.isBuyGift1);
        this["gift2btn"].Set(!UIManager.instance.playerInfo.isBuyGift2);

        // If this is not the first game, purchase box 8 is shown first, and the daily sign-up
        // check runs in its closing callback. On the first game the check runs directly.
        if (!UIManager.instance.playerInfo.isFirstGame)
        {
            PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance["2DUI"].target.gameObject, 8, UpdateUIFortuneInfo,

            delegate ()
            {
                // Sign-up opens once per day. A currentDay of 0 means it was never set. Only the
                // day of the month is compared: stored 5 with today the 6th opens sign-up and
                // stores 6.
                if (UIManager.instance.playerInfo.currentDay == 0 || UIManager.instance.playerInfo.currentDay != DateTime.Now.Day)
                {
                    UIManager.instance.playerInfo.currentDay = DateTime.Now.Day;
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    OpenSignUpUI();
                }
            });

        }
        else
        {
            if (UIManager.instance.playerInfo.currentDay == 0 || UIManager.instance.playerInfo.currentDay != DateTime.Now.Day)
            {
                UIManager.instance.playerInfo.currentDay = DateTime.Now.Day;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                OpenSignUpUI();
            }
        }

        // Opens the achievement box only when it is not already showing, then updates the
        // achievement button effect.
        if (!AchievementBox.isShow)
        {
            AchievementManager.OpenAchievementBox();
            AchievementButtonEffect();
        }

        // Final refresh of labels, counts and combat number from the carId chosen above, before
        // the base Init runs.
        UpdateInterface();
        CheckCarComponent();
        UpdateCombatnum();
        base.Init();
    }

    /// <summary>
    /// Runs after Init. It refreshes the currency labels and builds the upgrade table before any
    /// upgrade can read it.
    /// </summary>
    private void Start()
    {
        UpdateUIFortuneInfo();
        isOut = false;
        // One block per quality S, A, B, C; inside each, rows for speed, hp and mana; four columns
        // by star band. Example: data[2][1][3] is the hp gain for a B-quality car at band 3, which
        // is 42.
        data = new float[][][]
        {
            new float[][]{new float[]{8, 10, 12, 18}, new float[]{34, 40, 46, 52}, new float[]{20, 25, 30, 35} },
            new float[][]{new float[]{6, 8, 10, 16}, new float[]{30, 36, 42, 48}, new float[]{15, 20, 25, 30} },
            new float[][]{new float[]{4, 6, 8, 14}, new float[]{24, 30, 36, 42}, new float[]{10, 15, 20, 25} },
            new float[][]{new float[]{2, 4, 6, 12}, new float[]{20, 26, 32, 38}, new float[]{5, 10, 15, 20} }
        };
    }

    /// <summary>
    /// Escape toggles the settings panel. The first touch drives two gestures: a swipe or tap on
    /// carBoxCollider, and a press, drag and release on the btn_C quality selector.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ApplicationQuit();
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began && !isOut)
            {
                // A touch that begins on any other object ends this Update call, so the moved and
                // ended checks below are skipped for that frame too.
                if (!UICamera.selectedObject.name.Equals("carBoxCollider") && !UICamera.selectedObject.name.Equals("btn_C"))
                {
                    return;
                }

                if (UICamera.selectedObject.name.Equals("carBoxCollider"))
                {
                    // Records the start point. The release branch uses it to decide between a
                    // swipe and a tap.
                    isCar = true;
                    initPosX = Input.GetTouch(0).position.x;
                    initPosY = Input.GetTouch(0).position.y;
                }
                else if (UICamera.selectedObject.name.Equals("btn_C"))
                {
                    if (!touchIsUp)
                    {
                        touchIsUp = true;
                    }

                    // Opening the selector switches to quality mode, so the refresh after release
                    // picks the car by letter.
                    isDirection = true;

                    // btn_C carries two BoxColliders: the first is active while collapsed, the
                    // second while open. ClCanCheck swaps them back.
                    if (this["btn_C"].target.GetComponents<BoxCollider>()[0].enabled)
                    {
                        this["btn_C"].target.GetComponents<BoxCollider>()[0].enabled = false;
                        this["btn_C"].target.GetComponents<BoxCollider>()[1].enabled = true;
                    }
                    
                    this["cl_bg"].target.GetComponent<TweenPosition>().PlayForward();

                    // When the highlight is first shown it jumps to btn_S, btn_S turns black and
                    // btn_C shows "C". The drag therefore starts with S picked.
                    if (!this["clselected"].target.GetComponent<UISprite>().enabled)
                    {
                        this["clselected"].target.GetComponent<UISprite>().enabled = true;

                        this["btn_C"].target.GetComponent<UILabel>().text = "C";
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_S"].target.transform.localPosition,null);
                        this["btn_S"].Set(Color.black);
                        clSelectedName = "btn_S";
                    }
                }
            }

            // While dragging from btn_C, the collider under the finger (UICamera.lastHit) moves
            // the highlight. A black label is already the current pick and is skipped, so the
            // sound and tween play once per change.
            if (Input.GetTouch(0).phase == TouchPhase.Moved && UICamera.selectedObject.name.Equals("btn_C") && clCanCheck)
            {
                if (UICamera.lastHit.collider.name.Equals("btn_S"))
                {
                    if (this["btn_S"].target.GetComponent<UILabel>().color != Color.black)
                    {
                        GameAudioManager.PlayAudio("ui_select_map");
                        this["btn_S"].Set(Color.black);
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_S"].target.transform.localPosition,null);
                        // Turns the previous pick back to white before clSelectedName moves to the
                        // new button.
                        this[clSelectedName].Set(Color.white);
                        clSelectedName = "btn_S";
                    }
                }
                else if (UICamera.lastHit.collider.name.Equals("btn_A"))
                {
                    if (this["btn_A"].target.GetComponent<UILabel>().color != Color.black)
                    {
                        GameAudioManager.PlayAudio("ui_select_map");
                        this["btn_A"].Set(Color.black);
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_A"].target.transform.localPosition,null);
                        this[clSelectedName].Set(Color.white);
                        clSelectedName = "btn_A";
                    }
                }
                else if (UICamera.lastHit.collider.name.Equals("btn_B"))
                {
                    if (this["btn_B"].target.GetComponent<UILabel>().color != Color.black)
                    {
                        GameAudioManager.PlayAudio("ui_select_map");
                        this["btn_B"].Set(Color.black);
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_B"].target.transform.localPosition,null);
                        this[clSelectedName].Set(Color.white);
                        clSelectedName = "btn_B";
                    }
                }
                else if (UICamera.lastHit.collider.name.Equals("btn_C"))
                {
                    if (this["btn_C"].target.GetComponent<UILabel>().color != Color.black)
                    {
                        GameAudioManager.PlayAudio("ui_select_map");
                        this["btn_C"].Set(Color.black);
                        UIManager.PanelTweenPosition(this["clselected"].target.gameObject, 0.01f, this["clselected"].target.transform.localPosition, this["btn_C"].target.transform.localPosition,null);
                        this[clSelectedName].Set(Color.white);
                        clSelectedName = "btn_C";
                    }
                   
                }
            }

            // On release, the car swipe or tap is handled first. The selector then collapses if
            // the touch began on btn_C.
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                if (isCar && UICamera.selectedObject.name.Equals("carBoxCollider")&&!isEnter3D)
                {
                    GameAudioManager.PlayAudio("ui_change");

                    // A horizontal move over 30 px is a swipe: start x 100 and end x 140 gives +40
                    // and RightArrow; a negative move gives LeftArrow. Under 20 px on both axes
                    // counts as a tap that opens the 3D view. A move of 20 to 30 px only plays the
                    // sound.
                    if (Mathf.Abs(Input.GetTouch(0).position.x - initPosX) > 30)
                    {
                        if (Input.GetTouch(0).position.x - initPosX > 0 && !isEnter3D)
                        {
                            RightArrow();
                        }
                        else if (Input.GetTouch(0).position.x - initPosX < 0 && !isEnter3D)
                        {
                            LeftArrow();
                        }
                    }
                    else if (Mathf.Abs(Input.GetTouch(0).position.x - initPosX) < 20)
                    {
                        if(Mathf.Abs(Input.GetTouch(0).position.y - initPosY) < 20)
                        {
                            if (!isEnter3D)
                            {
                                isEnter3D = true;
                                CloseMainMenuUI();
                            }
                        }
                    }

                    // Resets the gesture state so the next touch starts fresh.
                    initPosX = 0;
                    initPosY = 0;
                    isCar = false;
                }
                
                // touchIsUp is only set by touches on btn_C, so a car swipe does not collapse the
                // selector. Setting clCanCheck to false blocks drag highlighting until the
                // coroutine ends.
                if (!clSelectedName.Equals(string.Empty)&&touchIsUp)
                {
                    clCanCheck = false;
                    StartCoroutine(ClCanCheck());
                }
            }
        }
    }

    /// <summary>
    /// Collapses the selector at once: hides the highlight, reverses the slide, copies the picked
    /// letter into btn_C and restores the collapsed collider. After 0.3 s it refreshes while
    /// isDirection is still true, so UpdateInterface picks the car by quality and sets carId before
    /// ChangeCar shows it. The flags reset only after that.
    /// </summary>
    private IEnumerator ClCanCheck()
    {
        this["clselected"].target.GetComponent<UISprite>().enabled = false;
        this["cl_bg"].target.GetComponent<TweenPosition>().PlayReverse();
        this["btn_C"].target.GetComponent<UILabel>().text = this[clSelectedName].target.GetComponent<UILabel>().text;
        this["btn_C"].Set(Color.white);
        this["btn_C"].target.GetComponents<BoxCollider>()[0].enabled = true;
        this["btn_C"].target.GetComponents<BoxCollider>()[1].enabled = false;
       
        yield return new WaitForSeconds(0.3f);

        UpdateInterface();
        CheckCarComponent();
        ChangeCar(lastId, carId);
        this["btn_A"].Set(Color.white);
        this["btn_B"].Set(Color.white);
        this["btn_S"].Set(Color.white);

        clCanCheck = true;
        touchIsUp = false;
        isDirection = false;
        yield break;
    }

    /// <summary>
    /// For each static car with id up to 100, loads "Car/CarModel" plus its index plus one. The
    /// model is parked at 1000 on each axis, away from the origin where the shown car sits, its
    /// Rigidbody is removed, and it is coloured from the player's record.
    /// </summary>
    public IEnumerator InitAllCars()
    {
        stCarInfos = LocalDataService.GetAllStCarInfo();

        if (!isInit)
        {
            for (int i = 0; i < stCarInfos.Length; i++)
            {
                if (stCarInfos[i].id > 100) continue;
                go = NGUITools.AddChild(MainMenu3DUICtrl.instance["carList"].target.gameObject, Resources.Load<GameObject>(string.Format("Car/CarModel{0}", i + 1)));
                go.transform.localPosition = new Vector3(1000, 1000, 1000);
                Destroy(go.GetComponent<Rigidbody>());

                go.name = i.ToString();
                carList.Add(go);

                //更改车辆颜色
                dyCar = LocalDataService.GetDyCarInfoByStId(stCarInfos[i].id);
                // sccs and colors must hold this car's colours before UpdateCarColor runs, because
                // that method passes the colors field on.
                sccs = CarColorSettingManager.InitCarHighModelColorSetting(stCarInfos[i].id);
                colors = new string[]
                {
                sccs.color1,
                sccs.color2,
                sccs.color3,
                sccs.color4,
                sccs.color5
                };

                curCar = carList[i];

                // dyCar is null for an unowned car. UpdateCarColor then uses colour index 0 and
                // hides the selection frame.
                UpdateCarColor(go, dyCar);
            }
        }

        yield return new WaitForFixedUpdate();

        // The player's current car model is moved to the origin, unrotated, and becomes curCar and
        // lastId.
        carList[UIManager.instance.playerInfo.carid - 1].transform.localPosition = Vector3.zero;
        carList[UIManager.instance.playerInfo.carid - 1].transform.localEulerAngles = Vector3.zero;
        curCar = carList[UIManager.instance.playerInfo.carid - 1];
        lastId = UIManager.instance.playerInfo.carid;

        // Fixed default camera pose and field of view. They are stored in lastPos, lastRot and
        // lastFOV and applied to Camera3D.
        lastPos = new Vector3(1.42f, 0.74f, 1.9f);
        lastRot = new Vector3(12.63f, -150, -0.63998f);
        lastFOV = 67;

        MainMenu3DUICtrl.instance["Camera3D"].target.transform.localPosition = lastPos;
        MainMenu3DUICtrl.instance["Camera3D"].target.transform.localEulerAngles = lastRot;
        MainMenu3DUICtrl.instance["Camera3D"].target.GetComponent<Camera>().fieldOfView = lastFOV;
        yield break;
    }

    /// <summary>
    /// Hides both recommendation hints and parks every model except position id - 1 at 1000 on each
    /// axis. That model is shown at the origin, unrotated, and becomes curCar. lastId takes id.
    /// </summary>
    public void ChangeCar(int tempId, int id)
    {
        this["recommended1"].Set(false);
        this["recommended2"].Set(false);

        for (int i = 0; i < carList.Count; i++)
        {
            if (i != id - 1)
            {
                carList[i].transform.localPosition = Vector3.one * 1000;
            }
        }

        carList[id - 1].transform.localPosition = Vector3.zero;
        carList[id - 1].transform.localEulerAngles = Vector3.zero;
        curCar = carList[id - 1];

        lastId = id;
    }

    /// <summary>
    /// Picks the static car by carId, or in selector mode by the letter in clSelectedName ("btn_A"
    /// gives "A"), which also overwrites carId. Labels then come from the owned record if there is
    /// one; otherwise they come from the static record, with the lock and price shown.
    /// </summary>
    public void UpdateInterface()
    {
        if (!isDirection)
        {
            if (isFirst)
            {
                car = LocalDataService.GetStCarInfoById(carId);
                this["btn_C"].target.GetComponent<UILabel>().text = car.quality.ToString();
            }
            else
            {

                car = LocalDataService.GetStCarInfoById(carId);
                this["btn_C"].target.GetComponent<UILabel>().text = car.quality.ToString();
            }
        }
        else
        {
            car = LocalDataService.GetStCarInfoByQuality(clSelectedName.Substring(4,1));
            this["btn_C"].target.GetComponent<UILabel>().text = car.quality.ToString();
            carId = car.id;
        }

        hasCar = LocalDataService.GetDyCarInfoByStId(carId);

        if (hasCar != null)//拥有该车
        {
            // Star 9 is the cap: at 9 stars the plus button hides and the compose button is
            // disabled.
            this["btn_plus"].Set(hasCar.star != 9);
            this["btn_buycar"].Set(false);
            this["btn_compose"].Set(true);
            this["btn_compose"].target.GetComponent<UIButton>().isEnabled = hasCar.star != 9;
            this["lock"].Set(false);
            this["btn_openurl"].Set(false);

            this["cvspeed"].Set(hasCar.speed.ToString());
            this["cvhp"].Set(hasCar.hp.ToString());
            this["cvmana"].Set(hasCar.mana.ToString());

            // Bars show a stat as a fraction of 600 for speed, 700 for hp and 550 for mana.
            // Example: speed 300 fills half the bar.
            this["speedexp"].Set(hasCar.speed / 600f);
            this["hpexp"].Set(hasCar.hp / 700f);
            this["manaexp"].Set(hasCar.mana / 550f);

            // Effect x is -240 - 215 * (1 - fraction), so a full bar puts it at -240 and an empty
            // one at -455. Speed 300 gives -240 - 107.5 = -347.5.
            this["speedeffect"].Set(new Vector3(-240 + -215 * (1 - hasCar.speed / 600f), this["speedeffect"].target.transform.localPosition.y, this["speedeffect"].target.transform.localPosition.z));
            this["hpeffect"].Set(new Vector3(-240 + -215 * (1 - hasCar.hp / 700f), this["hpeffect"].target.transform.localPosition.y, this["hpeffect"].target.transform.localPosition.z));
            this["manaeffect"].Set(new Vector3(-240 + -215 * (1 - hasCar.mana / 550f), this["manaeffect"].target.transform.localPosition.y, this["manaeffect"].target.transform.localPosition.z));

            this["carname"].Set(car.name.ToString());
            FlashCtrl.OpenFlash(this["carname"].target.gameObject, 40, 1, FlashCtrl.FlashType.center);

            this["carlevel"].Set(string.Format(" {0}", hasCar.star.ToString()));

            // Viewing an owned car saves it as the player's car. Unowned cars are shown but not
            // saved.
            UIManager.instance.playerInfo.carid = hasCar.st_id;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);


        }
        else//未拥有该车
        {
            this["btn_plus"].Set(false);
            this["btn_buycar"].Set(true);
            this["btn_compose"].Set(false);
            this["lock"].Set(true);

            // Cars 15 and 16 show a longer lock text than the others.
            if (carId == 15||carId == 16)
            {
                this["locktext"].Set("尚未拥有(购买玩具车后查询内部兑换码\n进入商城输入即可免费获得该车)");
                this["btn_openurl"].Set(false);

            }
            else
            {
                this["locktext"].Set("尚未拥有");
                this["btn_openurl"].Set(false);

            }


            this["cvspeed"].Set(car.speed.ToString());
            this["cvhp"].Set(car.hp.ToString());
            this["cvmana"].Set(car.mana.ToString());

            this["speedexp"].Set(car.speed / 600f);
            this["hpexp"].Set(car.hp / 700f);
            this["manaexp"].Set(car.mana / 550f);

            this["speedeffect"].Set(new Vector3(-240 + -215 * (1 - car.speed / 600f), this["speedeffect"].target.transform.localPosition.y, this["speedeffect"].target.transform.localPosition.z));
            this["hpeffect"].Set(new Vector3(-240 + -215 * (1 - car.hp / 700f), this["hpeffect"].target.transform.localPosition.y, this["hpeffect"].target.transform.localPosition.z));
            this["manaeffect"].Set(new Vector3(-240 + -215 * (1 - car.mana / 550f), this["manaeffect"].target.transform.localPosition.y, this["manaeffect"].target.transform.localPosition.z));

            this["carname"].Set(car.name.ToString());
            FlashCtrl.OpenFlash(this["carname"].target.gameObject, 40, 1, FlashCtrl.FlashType.center);

            this["carlevel"].Set("0");

            // Price unit by amount: 5000 or more uses the coin label, 100 to 4999 the diamond
            // label, below 100 a third unit. Example: 800 shows with the diamond label.
            if (car.money >= 5000)
            {
                this["price"].Set(string.Format("{0}金币", car.money));
            }
            else if (car.money >= 100 && car.money < 5000)
            {
                this["price"].Set(string.Format("{0}钻石", car.money));
            }
            else
            {
                this["price"].Set(string.Format("{0}元", car.money));
            }
        }

        // Recomputes the combat number from the record just chosen.
        UpdateCombatnum();
    }

    /// <summary>
    /// Reloads car only during Init. It then updates the owned and total car counts, reports the
    /// owned count to achievement 23, and reloads the colour settings for carId so sccs and colors
    /// follow the shown car.
    /// </summary>
    public void CheckCarComponent()
    {
        if (!isDirection&&isFirst)
        {
            car = LocalDataService.GetStCarInfoById(carId);
        }
        
        StCarInfo[] stInfos = LocalDataService.GetAllStCarInfo();
        DyCarInfo[] dyInfos = LocalDataService.GetAllDyCarInfo();

        // Total is the static count minus five, the same range the arrows browse.
        this["totalcarnum"].Set((stInfos.Length - 5).ToString());
        this["hascarnum"].Set(dyInfos.Length.ToString());

        AchievementManager.UpdateAchievementState(23, dyInfos.Length);

        if (!AchievementBox.isShow)
        {
            AchievementManager.OpenAchievementBox();
            AchievementButtonEffect();
        }

        sccs = CarColorSettingManager.InitCarHighModelColorSetting(carId);

        colors = new string[]
        {
        sccs.color1,
        sccs.color2,
        sccs.color3,
        sccs.color4,
        sccs.color5
        };
    }

    /// <summary>
    /// Refreshes the fight point rank and hides both hints, then refreshes the whole panel.
    /// </summary>
    public void UpdateCarInfo()
    {
        RankManager.UpdateFightPointRank();
        this["recommended1"].Set(false);
        this["recommended2"].Set(false);
        UpdateInterface();
        CheckCarComponent();
        UpdateCombatnum();
    }

    /// <summary>
    /// An owned car takes its stored colour index and moves the selection frame onto that colour's
    /// button. An unowned car gets index 0 and the frame is hidden.
    /// </summary>
    public void UpdateCarColor(GameObject car, DyCarInfo dyCar)
    {
        if (dyCar != null)
        {
            // The frame sits on this car's stored colour button.
            this["cselectframe"].target.transform.localPosition = this[dyCar.color.ToString()].target.transform.localPosition;
            // The colors field must already hold this car's colours, as InitAllCars arranges
            // before each call.
            Tools.ChangeCarHighModelColor(car, dyCar, colors, dyCar.color);
        }
        else
        {
            NGUITools.SetActive(this["cselectframe"].target.gameObject, false);
            Tools.ChangeCarHighModelColor(car, dyCar, colors, 0);
        }
    }

    /// <summary>
    /// Adds one star for 50 diamonds when the car is owned and below 9 stars. Without enough
    /// diamonds it opens purchase box 2. At 9 stars it does nothing.
    /// </summary>
    public void Compose()
    {
        if (hasCar == null)
        {
            return;
        }

        starNum = hasCar.star;

        if (starNum < 9)
        {
            if (UIManager.instance.playerInfo.diamond >= 50)
            {
                GameAudioManager.PlayAudio("ui_level_up");
                // UpdateDyCarInfo saves the car and reloads playerInfo from storage. The 50
                // diamonds are taken off that reloaded object and then saved.
                UpdateDyCarInfo(1);
                UIManager.instance.playerInfo.diamond -= 50;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                UpdateUIFortuneInfo();
                AchievementManager.UpdateAchievementState(36, 50);
                AchievementManager.OpenAchievementBox();
            }
            else
            {
                PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateUIFortuneInfo);
            }
        }
    }

    public void SuperCompose()
    {
        GameAudioManager.PlayAudio("ui_window");
        // Hands the upgrade to the shop with code 14.
        ShopUI.instance.CostRMBConfirm(14);
    }

    /// <summary>
    /// Cars 14 to 18 go to ShopUI.CostRMBConfirm with their own code and return. Other cars cost
    /// money when the price is 5000 or more and diamonds when it is 1000 or less; a price from 1001
    /// to 4999 matches no branch. A shortfall opens purchase box 3 or 2.
    /// </summary>
    public void BuyCar()
    {
        GameAudioManager.PlayAudio("ui_buy");

        // Keeps the selector on the bought car's quality letter, taken from car before the reload
        // below.
        clSelectedName = string.Format("btn_{0}", car.quality);

        car = LocalDataService.GetStCarInfoById(carId);

        if (carId == 14)
        {
            ShopUI.instance.CostRMBConfirm(8);
            return;
        }
        else if (carId == 15)
        {
            ShopUI.instance.CostRMBConfirm(10);
            return;
        }
        else if (carId == 16)
        {
            ShopUI.instance.CostRMBConfirm(12);
            return;
        }
        else if (carId == 17)
        {
            ShopUI.instance.CostRMBConfirm(15);
            return;
        }
        else if (carId == 18)
        {
            ShopUI.instance.CostRMBConfirm(16);
            return;
        }

        if (car.money >= 5000 && UIManager.instance.playerInfo.money >= car.money)
        {
            UIManager.instance.playerInfo.money -= car.money;

            // UpdateDyCarInfo(0) fills this new record with base stats and inserts it.
            hasCar = new DyCarInfo();

            UpdateDyCarInfo(0);
            UpdateInterface();
            CheckCarComponent();
            UpdateUIFortuneInfo();

            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

            // Achievements are reported only when the achievement box is not already showing.
            if (!AchievementBox.isShow)
            {
                AchievementManager.UpdateAchievementState(29, car.money);
                AchievementManager.UpdateAchievementState(30, car.money);
                AchievementManager.OpenAchievementBox();
                AchievementButtonEffect();
            }
        }
        else if (car.money >= 5000 && UIManager.instance.playerInfo.money < car.money)
        {
            PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 3, UpdateUIFortuneInfo);
        }
        else if (car.money <= 1000 && UIManager.instance.playerInfo.diamond >= car.money)
        {
            UIManager.instance.playerInfo.diamond -= car.money;

            hasCar = new DyCarInfo();

            UpdateDyCarInfo(0);
            UpdateInterface();
            CheckCarComponent();
            UpdateUIFortuneInfo();

            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

            if (!AchievementBox.isShow)
            {
                AchievementManager.UpdateAchievementState(36, car.money);
                AchievementManager.OpenAchievementBox();
                AchievementButtonEffect();
            }
        }
        else if (car.money <= 1000 && UIManager.instance.playerInfo.diamond < car.money)
        {
            PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateUIFortuneInfo);
        }
    }

    /// <summary>
    /// num 0 makes a new record at star 0 with static stats and colour 0, and inserts it. Any other
    /// num adds one star, and each stat grows by data[quality][stat][band]; band comes from the
    /// star before the increment: 0 to 2 gives 0, 3 to 5 gives 1, 6 to 7 gives 2, 8 or more gives
    /// 3.
    /// </summary>
    public void UpdateDyCarInfo(int num)
    {
        this["lock"].Set(false);
        this["recommended1"].Set(false);
        this["recommended2"].Set(false);

        // qualityIndex keeps its previous value if quality is not one of S/A/B/C.
        if (car.quality == "S")
        {
            qualityIndex = 0;
        }
        else if (car.quality == "A")
        {
            qualityIndex = 1;
        }
        else if (car.quality == "B")
        {
            qualityIndex = 2;
        }
        else if (car.quality == "C")
        {
            qualityIndex = 3;
        }

        // Example: an A-quality car at star 5 is in band 1, so it gains speed 8, hp 36 and mana 20
        // and moves to star 6.
        if (hasCar.star < 3)
        {
            starBand = 0;
        }
        else if (hasCar.star < 6)
        {
            starBand = 1;
        }
        else if (hasCar.star < 8)
        {
            starBand = 2;
        }
        else
        {
            starBand = 3;
        }

        hasCar.st_id = car.id;
        // Only num == 0 is tested, so any other value adds exactly one star.
        hasCar.star = num == 0 ? 0 : hasCar.star + 1;
        hasCar.speed = num == 0 ? car.speed : hasCar.speed + Mathf.CeilToInt(data[qualityIndex][0][starBand]);
        hasCar.hp = num == 0 ? car.hp : hasCar.hp + Mathf.CeilToInt(data[qualityIndex][1][starBand]);
        hasCar.mana = num == 0 ? car.mana : hasCar.mana + Mathf.CeilToInt(data[qualityIndex][2][starBand]);
        hasCar.color = num == 0 ? 0 : hasCar.color;
        // These three are copied from the static record on every call.
        hasCar.turto = car.turto;
        hasCar.smart = car.smart;
        hasCar.power = car.power;

        if (num == 0)
        {
            LocalDataService.InsertDyCarInfo(hasCar);
            LockDisappearAnim();
            AchievementManager.UpdateAchievementState(22, 1);
            AchievementManager.UpdateAchievementState(23, 1);
            AchievementManager.OpenAchievementBox();

            RankManager.UpdateFightPointRank();
        }
        else
        {
            LocalDataService.UpdateDyCar(hasCar);
            // Reloads the record by id so hasCar holds the stored values.
            hasCar = LocalDataService.GetDyCarInfoById(hasCar.id);

            // Stars 1, 5 and 9 report achievements 37, 38 and 39.
            if (hasCar.star == 1)
            {
                AchievementManager.UpdateAchievementState(37, 1);
            }
            else if (hasCar.star == 5)
            {
                AchievementManager.UpdateAchievementState(38, 1);
            }
            else if (hasCar.star == 9)
            {
                AchievementManager.UpdateAchievementState(39, 1);
            }

            AchievementManager.OpenAchievementBox();

            RankManager.UpdateFightPointRank();
        }

        // Saves carId as the player's car and then reloads playerInfo, so later code works on the
        // stored copy.
        UIManager.instance.playerInfo.carid = carId;
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);

        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();

        UpdateCarInfo();

        // UpdateCarInfo has refreshed the panel; the level label and the capped buttons are set
        // again from the new star.
        this["carlevel"].Set(string.Format(" {0}", hasCar.star.ToString()));

        this["btn_plus"].Set(hasCar.star != 9);
        this["btn_compose"].target.GetComponent<UIButton>().isEnabled = hasCar.star != 9;
    }

    /// <summary>
    /// Clears old finish handlers so they do not pile up, rewinds the tween and adds one handler
    /// that hides whitelight when it ends. Showing whitelight then plays the tween. The handler
    /// re-enables the TweenAlpha so it can play again next time.
    /// </summary>
    public void LockDisappearAnim()
    {
        this["whitelight"].target.GetComponent<TweenAlpha>().onFinished.Clear();
        this["whitelight"].target.GetComponent<TweenAlpha>().ResetToBeginning();
        this["whitelight"].target.GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(delegate()
        {
            this["whitelight"].Set(false);
            this["whitelight"].target.GetComponent<TweenAlpha>().enabled = true;
        }));
        this["whitelight"].Set(true);
    }

    /// <summary>
    /// Copy of hasCar.star read by Compose.
    /// </summary>
    private int starNum;
    public ComponentInfo[] component;

    /// <summary>
    /// Filled by InitAllCars with every static car record.
    /// </summary>
    public StCarInfo[] stCarInfos;
    public DyCarInfo dyCar;
    public GameObject go;
    /// <summary>
    /// Model shown at the origin. ChangeCarColour recolours it.
    /// </summary>
    public GameObject curCar;
    /// <summary>
    /// Id of the model on show. ClCanCheck passes it to ChangeCar.
    /// </summary>
    private int lastId;

    /// <summary>
    /// Scratch values for UpdateDyCarInfo. As fields they keep their last value between calls.
    /// </summary>
    private int qualityIndex;
    private int starBand;

    /// <summary>
    /// Leaves selector mode and steps to the previous car, wrapping from 1 to the last browsable
    /// id. Example: with 20 static cars, going left from 1 lands on 15.
    /// </summary>
    public void LeftArrow()
    {
        isDirection = false;
        GameAudioManager.PlayAudio("ui_change");
        int tid = carId;

        if (carId > 1)
        {
            carId -= 1;
        }
        else
        {
            StCarInfo[] stInfos = LocalDataService.GetAllStCarInfo();
            carId = stInfos.Length - 5;
        }

        UpdateInterface();
        CheckCarComponent();
        ChangeCar(tid, carId);
    }


    /// <summary>
    /// Leaves selector mode and steps to the next car, wrapping from the last browsable id back to
    /// 1.
    /// </summary>
    public void RightArrow()
    {
        isDirection = false;
        GameAudioManager.PlayAudio("ui_change");
        int tid = carId;
        StCarInfo[] stInfos = LocalDataService.GetAllStCarInfo();

        if (carId < stInfos.Length - 5)
        {
            carId += 1;
        }
        else
        {
            carId = 1;
        }

        UpdateInterface();
        CheckCarComponent();
        ChangeCar(tid, carId);
    }

    /// <summary>
    /// isEnter3D is cleared first, so CloseMainMenuUI takes its non-3D branch. Both the menu and
    /// the 3D view close, and the shop's close callback reopens them.
    /// </summary>
    public void OpenShopUI()
    {
        GameAudioManager.PlayAudio("ui_button");
        isEnter3D = false;
        CloseMainMenuUI();
        MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
        ShopUI.OpenShoppUICtrl(UIManager.instance.ui, delegate ()
        {
            OpenMainMenuUI();
            MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
        });
    }

    /// <summary>
    /// Same close and reopen pattern as OpenShopUI, for the achievement panel; the callback also
    /// plays a button sound.
    /// </summary>
    public void OpenAchievementUI()
    {
        GameAudioManager.PlayAudio("ui_button");
        isEnter3D = false;
        CloseMainMenuUI();
        MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
        AchievementManager.OpenAchievementPanel(UIManager.instance.ui, delegate ()
        {
            OpenMainMenuUI();
            MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
            GameAudioManager.PlayAudio("ui_button");
        });
    }

    /// <summary>
    /// Same close and reopen pattern as OpenShopUI, for the rank panel.
    /// </summary>
    public void OpenRankUI()
    {
        GameAudioManager.PlayAudio("ui_button");
        isEnter3D = false;
        CloseMainMenuUI();
        MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
        RankManager.OpenRankPanel(UIManager.instance.ui, delegate ()
        {
            OpenMainMenuUI();
            MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
            GameAudioManager.PlayAudio("ui_button");
        });
    }

    /// <summary>
    /// Runs the sign-up flow as a coroutine, since it waits on web calls.
    /// </summary>
    public void OpenSignUpUI()
    {
        StartCoroutine(OpenSignUpUIFromNetWork());
    }

    /// <summary>
    /// With no network it shows a message. Otherwise it gets the device address, runs FastRegister
    /// and waits for it if playerInfo has no userid, then waits for GetSignUpList.
    /// </summary>
    public IEnumerator OpenSignUpUIFromNetWork()
    {
        GameAudioManager.PlayAudio("ui_button");

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MessageBoxCtrl.ShowUp("当前网络不可用！");
        }
        else
        {
            WebService.GetDeviceMacAddress();

            if (string.IsNullOrEmpty(UIManager.instance.playerInfo.userid))
            {
                yield return StartCoroutine(WebService.FastRegister());
            }

            yield return StartCoroutine(WebService.GetSignUpList());
        }
    }

    /// <summary>
    /// Combat number is (6 * speed + 4 * hp + 4 * mana) * 2, taken from the owned record or, if the
    /// car is not owned, the static one. Example: speed 100, hp 200, mana 150 gives (600 + 800 +
    /// 600) * 2 = 4000. Player info is then saved and reloaded.
    /// </summary>
    public void UpdateCombatnum()
    {
        if (hasCar == null)
        {
            tcombatnum = Mathf.CeilToInt((6 * car.speed + 4 * car.hp + 4 * car.mana) * 2);
        }
        else
        {
            tcombatnum = Mathf.CeilToInt((6 * hasCar.speed + 4 * hasCar.hp + 4 * hasCar.mana) * 2);
        }

        this["combatnum"].Set(tcombatnum);
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
    }

    /// <summary>
    /// An sp of 999 shows "MAX" and hides the total label. Any other sp value is shown as its
    /// number.
    /// </summary>
    public void UpdateUIFortuneInfo()
    {
        this["tmoney"].Set(UIManager.instance.playerInfo.money.ToString());

        if (UIManager.instance.playerInfo.sp == 999)
        {
            this["vit"].Set("MAX");
            this["totalsp"].Set(false);
        }
        else this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());

        this["tdiamond"].Set(UIManager.instance.playerInfo.diamond.ToString());

    }

    /// <summary>
    /// An unowned car cannot start. A price of 5000 or more with too little money opens box 3; a
    /// price from 50 to 4999 with too few diamonds opens box 2; the recommended2 hint always shows.
    /// An owned car fills mainMenuInfo, closes both menus and opens the map, whose back callback
    /// reopens them.
    /// </summary>
    public void StartGame()
    {
        if (hasCar == null)
        {
            GameAudioManager.PlayAudio("ui_window");

            if (car.money >= 5000 && UIManager.instance.playerInfo.money < car.money)
            {
                PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 3, UpdateUIFortuneInfo);
            }
            if (car.money >= 50 && car.money < 5000 && UIManager.instance.playerInfo.diamond < car.money)
            {
                PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateUIFortuneInfo);
            }

            this["recommended1"].Set(false);
            this["recommended2"].Set(true);
        }
        else
        {
            isEnter3D = false;
            mainMenuInfo.Clear();
            mainMenuInfo.Add(string.Format("rolehead{0}", roleId));
            mainMenuInfo.Add(roleInfo.name);
            mainMenuInfo.Add(hasRoleInfo.level.ToString());
            mainMenuInfo.Add(tcombatnum.ToString());
            mainMenuInfo.Add(car.name.ToString());
            mainMenuInfo.Add(car.soul);

            isEnter3D = false;
            CloseMainMenuUI();
            MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();

            MainMapUICtrl.OpenMainMapUICtrl(UIManager.instance.ui, delegate ()
            {
                GameAudioManager.PlayAudio("ui_back");
                OpenMainMenuUI();
                MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
            });
        }
    }

    /// <summary>
    /// Waits 0.25 s, then activates 3DPos.
    /// </summary>
    private IEnumerator PlayAnimation()
    {
        yield return new WaitForSeconds(0.25f);
        this["3DPos"].target.gameObject.SetActive(true);
        yield break;
    }

    /// <summary>
    /// When coming back from the 3D view, it fades the fullscreen overlay and closes the 3D camera
    /// control. It then refreshes everything, slides top, middle and bottom in from offscreen,
    /// slides 3DPos away and restores carBoxCollider's first collider.
    /// </summary>
    public void OpenMainMenuUI()
    {
        isOut = false;

        if (isEnter3D)
        {
            UIManager.PanelTweenAlpha(this["fullscreen"].target.gameObject, 1, 0, 1, 0,null);
            MainMenu3DUICtrl.instance.CloseCamera3DCtrl();
        }

        UpdateCarInfo();
        UpdateInterface();
        CheckCarComponent();
        UpdateUIFortuneInfo();

        UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.2f, new Vector3(0, 500, 0), Vector3.zero,null);
        UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.2f, new Vector3(-1500, 0, 0), Vector3.zero,null);
        UIManager.PanelTweenPosition(this["bottom"].target.gameObject, 0.1f, new Vector3(0, -600, 0), Vector3.zero,null);
        UIManager.PanelTweenPosition(this["3DPos"].target.gameObject, 0.1f, Vector3.zero, new Vector3(0, -1000, 0),null);
        this["carBoxCollider"].target.GetComponents<BoxCollider>()[0].enabled = true;
        this["carBoxCollider"].target.GetComponents<BoxCollider>()[1].enabled = false;
        isEnter3D = false;
        isMainMenuOn = true;

        if (!AchievementBox.isShow)
        {
            AchievementManager.OpenAchievementBox();
        }
        AchievementButtonEffect();
    }

    /// <summary>
    /// When entering the 3D view, it turns on the mask collider, which blocks UI touches until
    /// CloseBoxCollider turns it off 1.2 s later, opens 3D camera control, prepares the colour
    /// buttons and switches carBoxCollider to its second collider. Otherwise it turns the first car
    /// collider off. Both cases slide the panels out.
    /// </summary>
    public void CloseMainMenuUI()
    {
        if (isEnter3D)
        {
            this["mask"].target.GetComponent<BoxCollider>().enabled = true;
            MainMenu3DUICtrl.instance.OpenCamera3DCtrl();
            UIManager.PanelTweenPosition(this["3DPos"].target.gameObject, 0.1f, new Vector3(0, -1000, 0), Vector3.zero,null);
            InitCarColorBtn();
            this["carBoxCollider"].target.GetComponents<BoxCollider>()[0].enabled = false;
            this["carBoxCollider"].target.GetComponents<BoxCollider>()[1].enabled = true;

            StartCoroutine(CloseBoxCollider());
        }
        else
        {
            this["carBoxCollider"].target.GetComponents<BoxCollider>()[0].enabled = false;
        }

        UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.1f, Vector3.zero, new Vector3(0, 500, 0), null);
        UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.1f, Vector3.zero, new Vector3(-1500, 0, 0), null);
        // isOut turns true only when the bottom slide finishes. From then on Update ignores
        // touch-begin handling.
        UIManager.PanelTweenPosition(this["bottom"].target.gameObject, 0.1f, Vector3.zero, new Vector3(0, -600, 0),delegate(){isOut = true;});




        
        isMainMenuOn = false;

    }

    /// <summary>
    /// Unowned cars get no colour buttons and no frame. Owned cars show the frame on their stored
    /// colour and colour up to five buttons from sccs, which must already belong to this car.
    /// </summary>
    public void InitCarColorBtn()
    {
        //检查特殊颜色
        if (hasCar == null)
        {
            for (int i = 0; i < 5; i++)
            {
                NGUITools.SetActive(this[i.ToString()].target.gameObject, false);
            }
            NGUITools.SetActive(this["cselectframe"].target.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(this["cselectframe"].target.gameObject, true);
            this["cselectframe"].target.transform.localPosition = this[hasCar.color.ToString()].target.transform.localPosition;

            // This local array holds button colours and hides the colors field inside this method.
            string[] colors =
            {
            sccs.btn_color1,
            sccs.btn_color2,
            sccs.btn_color3,
            sccs.btn_color4,
            sccs.btn_color5
            };

            List<float[]> parseColors = new List<float[]>();

            foreach (string color in colors)
            {
                // An entry that parses to null hides its button, so a car may show fewer than five
                // colours.
                parseColors.Add(Tools.ParseStringToColorRGB(color));
            }

            for (int i = 0; i < 5; i++)
            {
                if (parseColors[i] != null)
                {
                    NGUITools.SetActive(this[i.ToString()].target.gameObject, true);
                    // Parsed values 0, 1 and 2 are used as red, green and blue.
                    this[i.ToString()].Set(new Color(parseColors[i][0], parseColors[i][1], parseColors[i][2]));
                }
                else
                {
                    NGUITools.SetActive(this[i.ToString()].target.gameObject, false);
                }
            }
        }
    }

    /// <summary>
    /// index is both a button name ("0" to "4") and the colour index passed to Tools. hasCar and
    /// the colour settings are reloaded for carId first, so curCar is recoloured with the shown
    /// car's colours.
    /// </summary>
    public void ChangeCarColour(string index)
    {
        GameAudioManager.PlayAudio("ui_select_map");
        hasCar = LocalDataService.GetDyCarInfoByStId(carId);

        sccs = CarColorSettingManager.InitCarHighModelColorSetting(carId);
        colors = new string[]
                {
                sccs.color1,
                sccs.color2,
                sccs.color3,
                sccs.color4,
                sccs.color5
                };

        this["cselectframe"].target.transform.localPosition = this[index].target.transform.localPosition;

        Tools.ChangeCarHighModelColor(curCar, hasCar, colors, int.Parse(index));
    }

    public void OpenGift1Box()
    {
        
        // Refuses with a message when sp is already 999; otherwise opens purchase box 1.
        if(UIManager.instance.playerInfo.sp != 999)
        {
            PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui,1, UpdateUIFortuneInfo);
        }
        else
        {
            MessageBoxCtrl.ShowUp("您的体力已经达到MAX！");
        }
    }

    public void OpenGift2Box()
    {
        PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateUIFortuneInfo);
    }

    public void OpenGift3Box()
    {
        PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 3, UpdateUIFortuneInfo);
    }

    public void OpenGift4Box()
    {
        PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 4, UpdateUIFortuneInfo);
    }

    public void OpenGift5Box()
    {
        // Opens purchase box 5 without a refresh callback.
        PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 5);
    }

    /// <summary>
    /// Like the arrows but with a fixed id: hides the hints, leaves selector mode and shows car 15.
    /// </summary>
    public void JumpToCar15()
    {
        this["recommended1"].Set(false);
        this["recommended2"].Set(false);
        isDirection = false;
        GameAudioManager.PlayAudio("ui_button");
        int tid = carId;
        carId = 15;

        UpdateInterface();
        CheckCarComponent();
        ChangeCar(tid, carId);
    }

    /// <summary>
    /// Same as JumpToCar15 for car 16.
    /// </summary>
    public void JumpToCar16()
    {
        this["recommended1"].Set(false);
        this["recommended2"].Set(false);
        isDirection = false;
        GameAudioManager.PlayAudio("ui_button");
        int tid = carId;
        carId = 16;

        UpdateInterface();
        CheckCarComponent();
        ChangeCar(tid, carId);
    }

    public void OpenURL()
    {
        // Opens a fixed web page through Application.OpenURL.
        Application.OpenURL("https://www.baidu.com");
    }

    /// <summary>
    /// Shows only unbought gift buttons, then lays out their grid again after the visibility
    /// change.
    /// </summary>
    public void ReshowGiftButtons()
    {
        this["gift1btn"].Set(!UIManager.instance.playerInfo.isBuyGift1);
        this["gift2btn"].Set(!UIManager.instance.playerInfo.isBuyGift2);
        this["giftgrid"].target.GetComponentInParent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Reloads all achievements. If any is complete but not yet gained, the alpha and scale effects
    /// show; otherwise they hide and the scale is reset to 1.
    /// </summary>
    public void AchievementButtonEffect()
    {
        AchievementManager.achievements = LocalDataService.GetAllAchievements();

        foreach (Achievement achievement in AchievementManager.achievements)
        {
            if (achievement.iscomplete && !achievement.isgain) 
            {
                this["achievementalpha"].Set(true);
                this["achievementscale"].Set(true);
                return;
            }
        }

        this["achievementalpha"].Set(false);
        this["achievementscale"].Set(false);
        this["achievementscale"].target.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Sets the flag and id so Init restores this car after the drive. It plays map 13 with
    /// timelimit set to 60 * 60 = 3600 on the loaded record. An unowned car uses a temporary record
    /// built from static stats; an owned one passes hasCar itself.
    /// </summary>
    public void TestDrive()
    {
        GameManager.isTestDriveMode = true;
        testDriveCarId = carId;

        StMapInfo mapInfo = LocalDataService.GetStMapInfoById(13);
        mapInfo.timelimit = 60*60;
        DyMapInfo dyMapInfo = LocalDataService.GetDyMapInfoById(13);

        StCarInfo tStCarInfo = LocalDataService.GetStCarInfoById(carId);

        DyCarInfo tDyCarInfo;

        if (hasCar == null)
        {
            tDyCarInfo = new DyCarInfo();
            tDyCarInfo.hp = tStCarInfo.hp;
            tDyCarInfo.mana = tStCarInfo.mana;
            tDyCarInfo.power = tStCarInfo.power;
            tDyCarInfo.smart = tStCarInfo.smart;
            tDyCarInfo.turto = tStCarInfo.turto;
            tDyCarInfo.speed = tStCarInfo.speed;
        }
        else
        {
            tDyCarInfo = hasCar;
        }

        

        GameManager.StartGame(UIManager.instance.playerInfo, mapInfo, dyMapInfo, tStCarInfo, tDyCarInfo, roleInfo, hasRoleInfo);
    }

    /// <summary>
    /// Clears the input mask 1.2 s after CloseMainMenuUI enables it for the 3D view.
    /// </summary>
    private IEnumerator CloseBoxCollider()
    {
        yield return new WaitForSeconds(1.2f);
        this["mask"].target.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Toggles the settings panel: it opens when setup is null and closes when it is set, so each
    /// Escape press flips it.
    /// </summary>
    public void ApplicationQuit()
    {
        GameAudioManager.PlayAudio("ui_button");
        if (setup == null)
        {
            setup = SetChild.OpenSetChildCtrl(UIManager.instance.ui);
        }

        else
        {
            setup.GetComponent<SetChild>().Close();
            setup = null;
        }
    }

    /// <summary>
    /// Unloads assets that nothing still references once the panel is destroyed, such as car models
    /// no longer in use.
    /// </summary>
    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }
}
