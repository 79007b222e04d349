/*
 * Drives the stage-map panel. Init registers the static instance, shows stamina and runs
 * InitMapLevel, which rebuilds one MapChildLevel row per stage after the first and sets levelId.
 * It then slides the panel in and pans the map to that stage. Rows call SelectLevel with their
 * object name, which swaps the highlight through mapnames, refreshes the info labels and
 * re-centres the map. The static levelId, selectmapId and mapnames are shared with MapChildLevel.
 * Other methods slide the panel out toward the menu or configuration screens and spend diamonds to
 * unlock stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMapUICtrl : GameCtrlBase
{
    /// <summary>
    /// Set first thing in Init, because MapChildLevel writes selectmapId and rankSmallMap through
    /// it while rows are built.
    /// </summary>
    public static MainMapUICtrl instance;
    /// <summary>
    /// One row per stage, in creation order, filled by MapChildLevel.OpenMapChildCtrl and cleared
    /// by InitMapLevel. SelectLevel reads entry id - 2 for a stage, so rows must be added in id
    /// order, starting from the second StMapInfo entry.
    /// </summary>
    public static List<GameObject> mapnames = new List<GameObject>();
    /// <summary>
    /// Static id of the stage being viewed; it picks the "{id}Pos" anchor objects and the StMapInfo
    /// and DyMapInfo records.
    /// </summary>
    public static int levelId;
    /// <summary>
    /// Id of the highlighted row: MapChildLevel sets it to the stage whose state is 1, and
    /// SelectLevel updates it.
    /// </summary>
    public int selectmapId;
    public DyMapInfo dymapInfo;
    public StMapInfo stmapInfo;
    public int mapId;
    /// <summary>
    /// Degrees per second for the location marker that Update spins.
    /// </summary>
    private int rotationSpeed = 50;
    /// <summary>
    /// False until the first OpenMainMapUI, which plays the button sound and then sets this; later
    /// calls play the back sound.
    /// </summary>
    public bool smallMenu;

    public static int rankSmallMap = 0;

    //第一次进入关卡界面
    private bool isFirst = true;

    public static GameObject OpenMainMapUICtrl(GameObject parent, System.Action onClose)
    {
        GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMapUI/MainMapUIPanel"));
        obj.name = "MainMapUIPanel";
        //获取panel上的脚本
        MainMapUICtrl ctrl = obj.GetComponent<MainMapUICtrl>();
        ctrl.onClose = onClose;
        // The callback is stored before Init so the base class has it when Init runs.
        ctrl.Init();
        return obj;
    }

    protected override void Init()
    {
        instance = this;
        if (UIManager.instance.playerInfo.sp == 999)
        {
            this["vitper"].Set("MAX");
        }
        else
        {
            this["vitper"].Set(UIManager.instance.playerInfo.sp.ToString());
        }
        // StartCoroutine runs InitMapLevel at once up to its first yield, so rows exist and
        // levelId already holds the current stage when the tweens below read it.
        StartCoroutine(InitMapLevel());
        OpenMainMapUI();
        ZoomRatio();
        TweenPosition tp = UITweener.Begin<TweenPosition>(this["mapPos"].target.gameObject, 0.5f);
        tp.from = this["mapPos"].target.transform.localPosition;
        // The target moves the stage anchor, shifted by (190, -50), to the origin, so an anchor at
        // (400, 100) gives (-590, -50).
        tp.to = -1f * (this[string.Format("{0}Pos", levelId)].target.transform.localPosition + new Vector3(190f, -50f));
        UpdateMapPos();
        base.Init();
    }
    void Update()
    {
        this["location"].target.GetComponentInChildren<UISprite>().transform.Rotate(new Vector3(0f, 0f, rotationSpeed * Time.deltaTime));
    }

    public void SelectLevel(string name)
    {
        // The mask blocks input during the pan. A name like "map07" gives levelId 7 from
        // characters 3 and 4. Picking the stage that is already selected just lifts the mask
        // again.
        this["mask"].Set(true);
        //拿到ID
        levelId = int.Parse(name.Substring(3, 2));
        dymapInfo = LocalDataService.GetDyMapInfoById(levelId);
        if (levelId != selectmapId || (isFirst && levelId != selectmapId))
        {
            isFirst = false;

            GameAudioManager.PlayAudio("ui_select_map");
            TweenPosition tp = UITweener.Begin<TweenPosition>(this["mapPos"].target.gameObject, 0.5f);

            //切换尾灯
            UISprite[] selectLights = mapnames[levelId - 2].GetComponentsInChildren<UISprite>();
            selectLights[0].enabled = true;
            UISprite[] deselectLights = mapnames[selectmapId - 2].GetComponentsInChildren<UISprite>();
            deselectLights[0].enabled = false;

            //重置ID
            selectmapId = levelId;

            //更新界面右上信息
            StartCoroutine(DyUpdateTrackInfo());
            // ZoomRatio runs while the pan starts, so the overview marker and the map move
            // together.
            ZoomRatio();
            //刷新关卡位置
            tp.from = this["mapPos"].target.transform.localPosition;
            tp.to = -1f * (this[string.Format("{0}Pos", levelId)].target.transform.localPosition + new Vector3(190f, -50f));            
            // When the pan ends, the location marker fades back, UpdateMapPos refreshes the
            // coordinates and marker, and the mask is lifted.
            tp.AddOnFinished(() =>
            {
                this["location"].target.GetComponent<TweenAlpha>().PlayReverse();
                UpdateMapPos();
                this["mask"].Set(false);
            });
        }
        else
        {
            this["mask"].Set(false);
        }
    }

    public void UpdateMapPos()
    {
        stmapInfo = LocalDataService.GetStMapInfoById(levelId);
        // pos holds longitude and latitude joined by '_', so "120_30" fills the two labels with
        // 120 and 30.
        string[] positions = stmapInfo.pos.Split('_');
        this["longitudelb"].Set(positions[0]);
        this["latitudelb"].Set(positions[1]);

        // The marker shrinks from 8x to normal size in 0.5 s, and the tween component is destroyed
        // when it finishes.
        TweenScale ts = UITweener.Begin<TweenScale>(this["mappoint"].target.gameObject, 0.5f);
        ts.from = new Vector3(8f, 8f, 1f);
        ts.to = new Vector3(1f, 1f, 1f);
        ts.AddOnFinished(() =>
        {
            Destroy(this["mappoint"].target.GetComponent<TweenScale>());
        });

        StartCoroutine(MapDetail2());
    }
    private IEnumerator MapDetail2()
    {
        // Blinks mapDetail2 out, in, out, in, with 0.1 s between steps.
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0.0f, 0.1f, 1f, 0f, null);
        yield return new WaitForSeconds (0.1f);
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0.0f, 0.1f, 0f, 1f, null);
        yield return new WaitForSeconds (0.1f);
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0.0f, 0.1f, 1f, 0f, null);
        yield return new WaitForSeconds (0.1f);
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0.0f, 0.1f, 0f, 1f, null);

    }

    public void ZoomRatio()
    {
        float levelIdPos = 0;
        float zoomRatioPos = 0;
        // Maps the anchor's x on the 1280-wide map onto a 290-wide strip: x = 0 gives (0 + 640) /
        // 1280 * 290 = 145, and x = -640 gives 0.
        levelIdPos = this[string.Format("{0}Pos", levelId)].target.transform.localPosition.x + 640;
        zoomRatioPos = levelIdPos / 1280 * 290;
        TweenPosition tp1 = UITweener.Begin<TweenPosition>(this["mapDetail4"].target.gameObject, 0.5f);
        tp1.from = this["mapDetail4"].target.transform.localPosition;
        tp1.to = new Vector3(zoomRatioPos, this["mapDetail4"].target.transform.localPosition.y, 0);
        tp1.AddOnFinished(() =>
        {
            Destroy(this["mapDetail4"].target.GetComponent<TweenPosition>());
        });
    }

    //更新关卡信息
    public void UpdateTrackInfo()
    {
        dymapInfo = LocalDataService.GetDyMapInfoById(levelId);
        // State 2 is a locked stage, so it shows the unlock button and diamond info in place of
        // the start button and stamina cost.
        this["start"].Set(dymapInfo.state != 2);
        this["unlock"].Set(dymapInfo.state == 2);
        this["vitinfo"].Set(dymapInfo.state != 2);
        this["diamondinfo"].Set(dymapInfo.state == 2);
        this["btime"].Set(dymapInfo.btime.ToString());

        stmapInfo = LocalDataService.GetStMapInfoById(levelId);
        this["vitnum"].Set("x" + stmapInfo.vitnum.ToString());
        this["target"].Set(stmapInfo.target);
        this["cityname"].Set(stmapInfo.cityname);
        this["cityenname"].Set(stmapInfo.cityenname);
        switch (stmapInfo.type)
        {
            case "Chase":
                this["type"].Set("追逐赛");
                break;
            case "Racing":
                this["type"].Set("竞速赛");
                break;
            case "Crash":
                this["type"].Set("冲撞赛");
                break;
            case "TimeLimit":
                this["type"].Set("限时赛");
                break;
            case "KnockOut":
                this["type"].Set("淘汰赛");
                break;

        }
        this["rewardmoney"].Set(stmapInfo.rewardmoney);
        this["rewarddiamond"].Set(stmapInfo.rewarddiamond);
        // KnockOut targets show as bare numbers, while the other types get a clear-time prefix.
        this["target1"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target1.ToString() : "通关时间:  " + stmapInfo.target1.ToString());
        this["target2"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target2.ToString() : "通关时间:  " + stmapInfo.target2.ToString());
        this["target3"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target3.ToString() : "通关时间:  " + stmapInfo.target3.ToString());
        this["btime"].Set(dymapInfo.btime);
    }

    public void SelectLevelAnim()
    {
        StartCoroutine(DyUpdateTrackInfo());
    }

    //动态创建文字抛出、开关关卡动画
    public IEnumerator DyUpdateTrackInfo()
    {
        // This sets the same content as UpdateTrackInfo, but label by label with a flash.
        dymapInfo = LocalDataService.GetDyMapInfoById(levelId);
        stmapInfo = LocalDataService.GetStMapInfoById(levelId);
        this["start"].Set(dymapInfo.state != 2);
        this["unlock"].Set(dymapInfo.state == 2);
        this["vitinfo"].Set(dymapInfo.state != 2);
        this["diamondinfo"].Set(dymapInfo.state == 2);
        this["vitnum"].Set(stmapInfo.vitnum.ToString());
        // The order of this list must match the index branches in the loop, so each label flashes
        // right after it gets its text.
        List<GameObject> gos = new List<GameObject>();
        //添加需要判断的UILabel
        gos.Add(this["cityenname"].target.gameObject);
        gos.Add(this["cityname"].target.gameObject);
        gos.Add(this["target"].target.gameObject);
        gos.Add(this["type"].target.gameObject);
        gos.Add(this["target1"].target.gameObject);
        gos.Add(this["target2"].target.gameObject);
        gos.Add(this["target3"].target.gameObject);
        gos.Add(this["rewardmoney"].target.gameObject);
        gos.Add(this["rewarddiamond"].target.gameObject);
        gos.Add(this["btime"].target.gameObject);
        int tempWidth = 0;
        for (int i = 0; i < gos.Count; i++)
        {
            // The width is read before the new text is set, so the flash length comes from the
            // label's previous text.
            tempWidth = gos[i].GetComponent<UILabel>().width / 2;
            if (i == 0)
            {
                this["cityenname"].Set(stmapInfo.cityenname);
            }
            else if (i == 1)
            {
                this["cityname"].Set(stmapInfo.cityname);
            }
            else if (i == 2)
            {
                this["target"].Set(stmapInfo.target);
            }
            else if (i == 3)
            {
                switch (stmapInfo.type)
                {
                    case "Chase":
                        this["type"].Set("追逐赛");
                        break;
                    case "Racing":
                        this["type"].Set("竞速赛");
                        break;
                    case "Crash":
                        this["type"].Set("冲撞赛");
                        break;
                    case "TimeLimit":
                        this["type"].Set("限时赛");
                        break;
                    case "KnockOut":
                        this["type"].Set("淘汰赛");
                        break;
                }
            }
            else if (i == 4)
            {
                this["target1"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target1.ToString() : "通关时间:  " + stmapInfo.target1.ToString());
            }
            else if (i == 5)
            {
                this["target2"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target2.ToString() : "通关时间:  " + stmapInfo.target2.ToString());
            }
            else if (i == 6)
            {
                this["target3"].Set(stmapInfo.type.Equals("KnockOut") ? stmapInfo.target3.ToString() : "通关时间:  " + stmapInfo.target3.ToString());
            }
            else if (i == 7)
            {
                this["rewardmoney"].Set(stmapInfo.rewardmoney);
            }
            else if (i == 8)
            {
                this["rewarddiamond"].Set(stmapInfo.rewarddiamond);
            }
            else if (i == 9)
            {
                this["btime"].Set(dymapInfo.btime);
            }
            FlashCtrl.OpenFlash(gos[i], 20 + tempWidth, 1.0f, FlashCtrl.FlashType.right);
            // Ten labels at 0.05 s apart take about half a second in all.
            yield return new WaitForSeconds(0.05f);
        }
    }

    //将Bancday转换为秒数
    int ReturnBancTime(string times)
    {
        // Reads two hour digits at 0, two minute digits at 3 and three digits from 6, so
        // "01:02:030" gives 3600 + 120 + 30 = 3750. Shorter input throws.
        int hours = int.Parse(times.Substring(0, 2));
        int minutes = int.Parse(times.Substring(3, 2));
        int seconds = int.Parse(times.Substring(6, 3));
        return hours * 60 * 60 + minutes * 60 + seconds;
    }

    //设置关卡信息
    IEnumerator InitMapLevel()
    {
        // mapnames is cleared first, so the rows created below fill it from index 0.
        mapnames.Clear();
        // Destroy is deferred to the end of the frame, so childCount does not shrink while this
        // loop runs.
        if (this["maprank"].target.transform.childCount > 0)
        {
            for (int i = 0; i < this["maprank"].target.transform.childCount; i++)
            {
                GameObject go = this["maprank"].target.transform.GetChild(i).gameObject;
                Destroy(go);
            }
        }
        StMapInfo[] stMapInfos = LocalDataService.GetAllStMapInfo();
        for (int i = 0; i < stMapInfos.Length - 1; i++)
        {
            // Entry 0 is skipped, so row k holds entry k + 1; this is the offset behind the id - 2
            // index in SelectLevel.
            MapChildLevel.OpenMapChildCtrl(this["maprank"].target.gameObject, stMapInfos[i + 1], SelectLevel);
        }

        // Row creation has just set selectmapId to the state-1 stage, and that is copied into
        // levelId here.
        levelId = selectmapId;

        stmapInfo = LocalDataService.GetStMapInfoById(selectmapId);
        dymapInfo = LocalDataService.GetDyMapInfoById(selectmapId);
        // The scroll and grid reposition below wait until the end of the frame.
        yield return new WaitForEndOfFrame();
        // From stage 5 on, the panel scrolls 220 per stage: levelId 7 gives pos = -115 - 440 =
        // -555, a clip offset of (555, 0) and a local x of -670.
        if (levelId >= 5)
        {
            int pos = -115 + (-220) * (levelId - 5);
            this["mapPanel"].Set(new Vector2(-pos, 0f));
            this["mapPanel"].target.transform.localPosition = new Vector3(pos - 115, -281f, 0);
        }

        this["maprank"].target.transform.GetComponent<UIGrid>().Reposition();
        UpdateTrackInfo();
    }

    //从MainMap返回MainMenu界面
    public void BackMainMenu()
    {
        //防止UICenter中Stack退出时无对应项报错
        onDismiss = CloseMainMapUI;
        // Switches to the main menu panel and reopens its 3D and 2D parts, with the background
        // transition.
        UIManager.instance.ChangePanel(gameObject, "MainMenuUIPanel");
        MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
        MainMenuUICtrl.instance.OpenMainMenuUI();
        StartCoroutine(UIManager.instance.CutoverBg());
    }

    public void OpenMainMapUI()
    {
        if (smallMenu)
        {
            GameAudioManager.PlayAudio("ui_back");
        }
        else
        {
            GameAudioManager.PlayAudio("ui_button");
        }
        // The top, middle and bottom groups slide back to the origin, top faster than the others,
        // while the map fades in.
        UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.1f, this["top"].target.transform.localPosition, Vector3.zero);
        UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.2f, this["middle"].target.transform.localPosition, Vector3.zero);
        UIManager.PanelTweenPosition(this["bot"].target.gameObject, 0.2f, this["bot"].target.transform.localPosition, Vector3.zero);
        this["mapPos"].target.GetComponent<TweenAlpha>().PlayForward();
        UpdateUIFortuneInfo();

        smallMenu = true;
    }

    IEnumerator RefreshSmallMap()
    {
        mapId = levelId;
        StartCoroutine(InitMapLevel());
        yield return new WaitForSeconds(0.2f);
        // Runs 0.2 s after the rebuild and resets the grid's position.
        this["maprank"].target.transform.localPosition = new Vector3(0f, -7.4f, 0);
    }

    //查看MainConfig界面关卡状态
    public void ConfigureToMainMap()
    {
        UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.2f, this["top"].target.transform.localPosition, Vector3.zero);
        UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.2f, this["middle"].target.transform.localPosition, Vector3.zero);
        UIManager.PanelTweenPosition(this["bot"].target.gameObject, 0.2f, this["bot"].target.transform.localPosition, Vector3.zero);
    }

    public void CloseMainMapUI()
    {
        StartCoroutine(RefreshSmallMap());
        // The reverse of OpenMainMapUI: the groups slide up, right and down off-screen and the map
        // fades out, while the rows rebuild.
        UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.1f, new Vector3(0f, -29f, 0f), new Vector3(0f, 200f, 0f));
        UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.1f, this["middle"].target.transform.localPosition, new Vector3(1500f, 0f, 0f));
        UIManager.PanelTweenPosition(this["bot"].target.gameObject, 0.1f, this["bot"].target.transform.localPosition, new Vector3(0f, -200f, 0f));
        this["mapPos"].target.GetComponent<TweenAlpha>().PlayReverse();
    }

    public void MainMapToConfigure()
    {
        StartCoroutine(RefreshSmallMap());
        // Same as closing, but top starts from the origin and the map is not faded.
        UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.1f, Vector3.zero, new Vector3(0f, 200f, 0f));
        UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.1f, this["middle"].target.transform.localPosition, new Vector3(1500f, 0f, 0f));
        UIManager.PanelTweenPosition(this["bot"].target.gameObject, 0.1f, this["bot"].target.transform.localPosition, new Vector3(0f, -200f, 0f));
    }

    public void OpenMainConfigureUI()
    {
        GameAudioManager.PlayAudio("ui_button");
        onDismiss = MainMapToConfigure;
        // If the configuration panel exists, its open method is the callback; otherwise the
        // callback only rebuilds the rows.
        if (MainConfigureUI.instance != null)
            UIManager.instance.ChangePanel(gameObject, "MainConfigureUIpanel", MainConfigureUI.instance.OpenMainConfigureUI);
        else
        {
            UIManager.instance.ChangePanel(gameObject, "MainConfigureUIpanel", () =>
            {
                StartCoroutine(RefreshSmallMap());
            });
        }
        StartCoroutine(UIManager.instance.CutoverBg());
    }

    public void UnlockAllLevels()
    {
        // Costs 300 diamonds. Without enough, the purchase box opens with UpdateUIFortuneInfo as
        // its callback.
        if (UIManager.instance.playerInfo.diamond >= 300)
        {
            UIManager.instance.playerInfo.diamond -= 300;
            DyMapInfo[] mapInfos = LocalDataService.GetAllDyMapInfo();
            foreach (DyMapInfo mapInfo in mapInfos)
            {
                // Every stage becomes state 0 and stage 22 becomes state 1, the state
                // MapChildLevel treats as current, so rebuilt rows highlight stage 22.
                mapInfo.state = 0;
                if (mapInfo.id == 22)
                {
                    mapInfo.state = 1;
                }
                LocalDataService.UpdateDyMap(mapInfo);
            }
            StartCoroutine(RefreshSmallMap());
            GameAudioManager.PlayAudio("ui_buy");
            // Two achievement counters then advance, by 1 and by 300.
            AchievementManager.UpdateAchievementState(28, 1);
            AchievementManager.UpdateAchievementState(36, 300);
        }
        else
        {
            PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateUIFortuneInfo, null);
        }
    }

    public void OpenGift1Box()
    {
        // Stamina at 999 is already MAX, so a message is shown instead of the purchase box.
        if (UIManager.instance.playerInfo.sp != 999)
        {
            PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 1, UpdateUIFortuneInfo, null);
        }
        else
        {
            MessageBoxCtrl.ShowUp("您的体力已经达到MAX！", null);
        }
        
    }
    public void UpdateUIFortuneInfo()
    {
        // 999 shows MAX and hides the total; any other value is shown as a number.
        if(UIManager.instance.playerInfo.sp == 999)
        {
            this["vitper"].Set("MAX");
            this["totalsp"].Set(false);
        }
        else
        {
            this["vitper"].Set(UIManager.instance.playerInfo.sp.ToString());
        }
    }
}
