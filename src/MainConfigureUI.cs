/*
 * Runs the pre-race configuration panel. It shows the chosen level's city, title and recommended
 * car, along with the player's props, currencies and stamina, and it handles prop purchases and
 * the race launch. OpenMainConfigureUICtrl builds the panel from a prefab, wires onDismiss, slides
 * it in, registers it in UIManager.panels, and then calls Init to load map data for
 * MainMapUICtrl.instance.mapId. Each purchase edits UIManager.instance.playerInfo, saves it
 * through LocalDataService and reloads it before redrawing. StartGameAnim spends stamina unless it
 * is 999, then hands off to GameManager.StartGame after 0.75 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MainConfigureUI : GameCtrlBase
{
    /// <summary>
    /// Set in Init to the panel most recently initialised.
    /// </summary>
    public static MainConfigureUI instance;

    /// <summary>
    /// Set once a launch has begun with enough stamina, so later StartGame calls do nothing.
    /// </summary>
    private bool isStarting;
    private StMapInfo stmap;
    private DyMapInfo dymap;

    public static GameObject OpenMainConfigureUICtrl(GameObject parent)
    {
        GameObject panel = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainConfigureUI/MainConfigureUIpanel"));
        panel.name = "MainConfigureUIpanel";
        MainConfigureUI mainConfigureUI = panel.GetComponent<MainConfigureUI>();
        // OpenMainConfigureUI runs before Init, so the panel slides in with fortune data before
        // the map fields are loaded.
        mainConfigureUI.onDismiss = mainConfigureUI.CloseMainConfigureUI;
        mainConfigureUI.OpenMainConfigureUI();
        UIManager.panels.Add(panel);
        mainConfigureUI.Init();

        
        return panel;
    }

    protected override void Init()
    {
        instance = this;
        // This map id drives the texts shown here and the map data passed to
        // GameManager.StartGame.
        stmap = LocalDataService.GetStMapInfoById(MainMapUICtrl.instance.mapId);
        dymap = LocalDataService.GetDyMapInfoById(MainMapUICtrl.instance.mapId);
        UpdateUIFortuneInfo();
        InitMapRecommendInfo();
        base.Init();
    }

    /// <summary>
    /// 更新UI界面的部分道具个数和RMB、coin信息
    /// </summary>
    public void UpdateUIFortuneInfo()
    {
        // Player info is reloaded from storage on every refresh, so the labels show saved values.
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();

        this["prop0"].Set(UIManager.instance.playerInfo.nos.ToString());
        this["prop1"].Set(UIManager.instance.playerInfo.magnet.ToString());
        this["prop2"].Set(UIManager.instance.playerInfo.fix.ToString());
        // A stamina value of 999 is shown as MAX, and the total label is hidden.
        if (UIManager.instance.playerInfo.sp == 999)
        {
            this["vit"].Set("MAX");
            this["totalsp"].Set(false);
        }
        else
        {
            this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());
        }
        this["money"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
        // An owned one-time boost switches to the sprite name with the "2" suffix.
        this["rebornSpeed"].Set(UIManager.instance.playerInfo.rebornspeedup ? "fhjs2" : "fhjs");
        this["energy"].Set(UIManager.instance.playerInfo.energybonus ? "pyqh2" : "pyqh");
        this["startSpeed"].Set(UIManager.instance.playerInfo.openningspeedup ? "qdjs2" : "qdjs");
    }
    /// <summary>
    /// 更新UI界面的对应关卡信息
    /// </summary>
    public void InitMapRecommendInfo()
    {
        this["cityenname"].Set(stmap.cityenname);
        this["cityname"].Set(stmap.cityname);
        // The level is numbered one below its id; for example, id 5 with a given title shows "4."
        // followed by that title.
        this["levelname"].Set(string.Format("{0}.{1}", stmap.id - 1, stmap.title));
        StCarInfo stcar = LocalDataService.GetStCarInfoById(stmap.st_carid);
        this["caricon"].Set(stcar.soul);
        this["carname"].Set(stcar.name);
        //星级等于0的时候不显示
        if (stmap.carlevel != 0)
        {
            this["carlevel"].Set("+" + stmap.carlevel);
        }
    }
    /// <summary>
    /// 消费道具
    /// </summary>
    public void CostProps(string id)
    {
        // Ids "0" to "2" trade 5 diamonds for one nos, magnet or fix, or open purchase box 2 if
        // diamonds run short. Ids "3" to "5" buy a one-time boost for 500 money, show a message if
        // it is already owned, or open purchase box 3. Id "6" goes through ShopUI. Other ids
        // change nothing.
        switch (id)
        {
            case "0":
                if (UIManager.instance.playerInfo.diamond >= 5)
                {
                    UIManager.instance.playerInfo.diamond -= 5;
                    UIManager.instance.playerInfo.nos += 1;
                    GameAudioManager.PlayAudio("ui_buy");
                    // Achievement 36 is advanced by the same 5 that was spent.
                    AchievementManager.UpdateAchievementState(36, 5);
                }
                else
                {
                    PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateUIFortuneInfo, null);
                }
                break;
            case "1":
                if (UIManager.instance.playerInfo.diamond >= 5)
                {
                    UIManager.instance.playerInfo.diamond -= 5;
                    UIManager.instance.playerInfo.magnet += 1;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(36, 5);
                }
                else
                {
                    PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateUIFortuneInfo, null);
                }
                break;
            case "2":
                if (UIManager.instance.playerInfo.diamond >= 5)
                {
                    UIManager.instance.playerInfo.diamond -= 5;
                    UIManager.instance.playerInfo.fix += 1;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(36, 5);
                }
                else
                {
                    PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateUIFortuneInfo, null);
                }
                break;
            case "3":
                if ((UIManager.instance.playerInfo.money >= 500) && (!UIManager.instance.playerInfo.rebornspeedup))
                {
                    UIManager.instance.playerInfo.money -= 500;
                    UIManager.instance.playerInfo.rebornspeedup = true;
                    GameAudioManager.PlayAudio("ui_buy");
                    // Achievements 29 and 30 are both advanced by the 500 spent.
                    AchievementManager.UpdateAchievementState(29, 500);
                    AchievementManager.UpdateAchievementState(30, 500);
                }
                else if (UIManager.instance.playerInfo.rebornspeedup)
                {
                    MessageBoxCtrl.ShowUp("您这局游戏已经购买过该道具,不能重复购买.", null);
                    GameAudioManager.PlayAudio("ui_window");
                }
                else
                {
                    PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 3, UpdateUIFortuneInfo, null);
                }
                break;
            case "4":
                if ((UIManager.instance.playerInfo.money >= 500) && (!UIManager.instance.playerInfo.energybonus))
                {
                    UIManager.instance.playerInfo.money -= 500;
                    UIManager.instance.playerInfo.energybonus = true;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(29, 500);
                    AchievementManager.UpdateAchievementState(30, 500);
                }
                else if (UIManager.instance.playerInfo.energybonus)
                {
                    MessageBoxCtrl.ShowUp("您这局游戏已经购买过该道具,不能重复购买.", null);
                    GameAudioManager.PlayAudio("ui_window");
                }
                else
                {
                    PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 3, UpdateUIFortuneInfo, null);
                }
                break;
            case "5":
                if ((UIManager.instance.playerInfo.money >= 500) && (!UIManager.instance.playerInfo.openningspeedup))
                {
                    UIManager.instance.playerInfo.money -= 500;
                    UIManager.instance.playerInfo.openningspeedup = true;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(29, 500);
                    AchievementManager.UpdateAchievementState(30, 500);
                }
                else if (UIManager.instance.playerInfo.openningspeedup)
                {
                    MessageBoxCtrl.ShowUp("您这局游戏已经购买过该道具,不能重复购买.", null);
                    GameAudioManager.PlayAudio("ui_window");
                }
                else
                {
                    PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 3, UpdateUIFortuneInfo, null);
                }
                break;
            case "6":
                ShopUI.instance.CostRMBConfirm(9, UpdateUIFortuneInfo);
                GameAudioManager.PlayAudio("ui_buy");
                break;
        }

        // Runs after every branch, including refused ones, so the stored info and the labels
        // always end up in step.
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        UpdateUIFortuneInfo();
    }

    public void OpenGift1Box()
    {
        // Stamina purchase box 1 opens only while stamina is below the 999 cap.
        if (UIManager.instance.playerInfo.sp != 999)
        {
            PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 1, UpdateUIFortuneInfo, null);
        }
        else
        {
            MessageBoxCtrl.ShowUp("您的体力已经达到MAX！", null);
        }
    }

    public void OpenGift2Box()
    {
        PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateUIFortuneInfo, null);
    }

    public void OpenGift3Box()
    {
        PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 3, UpdateUIFortuneInfo, null);
    }

    public void StartGame()
    {
        if (!isStarting)
        {
            StartCoroutine(StartGameAnim());
        }
    }

    public IEnumerator StartGameAnim()
    {
        MainMapUICtrl.instance.stmapInfo = LocalDataService.GetStMapInfoById(MainMapUICtrl.levelId);
        // The stamina cost comes from the level found by MainMapUICtrl.levelId; with too little
        // stamina, the branch below offers a purchase instead.
        if (UIManager.instance.playerInfo.sp >= MainMapUICtrl.instance.stmapInfo.vitnum)
        {
            isStarting = true;
            GameAudioManager.PlayBGM("ui_begin");
            if (UIManager.instance.playerInfo.sp == 999)
            {
                this["vit"].Set("MAX");
                this["totalsp"].Set(false);
            }
            else
            {
                // The label is set before the cost is deducted, so it shows the old value during
                // the animation; for example, sp 10 and cost 2 show "10" and store 8.
                this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());
                UIManager.instance.playerInfo.sp -= MainMapUICtrl.instance.stmapInfo.vitnum;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            }
            this["vitanim"].Set(true);
            yield return new WaitForSeconds(0.75f);
            // The car and role passed to the race come from MainMenuUICtrl.instance.
            GameManager.StartGame(UIManager.instance.playerInfo, stmap, dymap, MainMenuUICtrl.instance.car, MainMenuUICtrl.instance.hasCar, MainMenuUICtrl.instance.roleInfo, MainMenuUICtrl.instance.hasRoleInfo);
        }
        else
        {
            if (UIManager.instance.playerInfo.sp != 999)
            {
                PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 1, UpdateUIFortuneInfo, null);
            }
            else
            {
                MessageBoxCtrl.ShowUp("您的体力已经达到MAX！", null);
            }
        }
    }


    public override void Close()
    {
        GameAudioManager.PlayAudio("ui_back");
        MainMapUICtrl.instance.ConfigureToMainMap();
        // Unregisters the panel before the base class closes it.
        UIManager.panels.Remove(gameObject);
        UIManager.panels.Remove(gameObject);
        base.Close();
    }

    public void CloseMainConfigureUI()
    {
        GameAudioManager.PlayAudio("ui_back");
        MainMapUICtrl.instance.ConfigureToMainMap();
        StartCoroutine(UIManager.instance.CutoverBg());
        // Slides the panel up to y = 1500 in 0.1 s; it is not removed from UIManager.panels here.
        UIManager.PanelTweenPosition(gameObject, 0.1f, Vector3.zero, new Vector3(0, 1500, 0), null);
    }

    public void OpenMainConfigureUI()
    {
        UpdateUIFortuneInfo();
        StartCoroutine(UIManager.instance.CutoverBg());
        // Slides the panel down from y = 1500 to its resting position in 0.1 s.
        UIManager.PanelTweenPosition(gameObject, 0.1f, new Vector3(0, 1500, 0), Vector3.zero, null);
    }
}
