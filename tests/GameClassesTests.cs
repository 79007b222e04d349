/*
 * Tests of the game's panel, message box, mask effect, JSON mapping, waypoint, settings, tutorial
 * and music classes. Each test first clears the shared static state with Player.Reset or
 * TestGame.Start, then builds the objects it needs and checks the results. Player.Frame or
 * Player.Run is called wherever a result only shows after engine time passes, such as a Destroy
 * taking effect or an effect's clock moving on.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Xunit;

// The game's own classes that the first commit called but did not hold.
public class GameClassesTests
{
    /// <summary>
    /// The tests that use this panel get a target for every key they ask for. A panel on a plain
    /// GameObject, as in the indexer test, has a null target for a key it cannot find.
    /// </summary>
    static GameCtrlBase Panel(string name)
    {
        return Player.Placeholder(name).AddComponent<GameCtrlBase>();
    }

    [Fact]
    public void BindingSetActsByValueAndTarget()
    {
        Player.Reset();
        GameCtrlBase panel = Panel("Panel");

        // The type of the value picks what Set writes. On a label, a string and an int both become
        // text, so 7 is shown as "7".
        panel["title"].Set("hello");
        panel["num"].Set(7);
        Assert.Equal("hello", panel["title"].target.GetComponent<UILabel>().text);
        Assert.Equal("7", panel["num"].target.GetComponent<UILabel>().text);

        UISprite icon = panel["icon"].target.GetComponent<UISprite>();
        // On a sprite, a string sets spriteName, an int sets depth, a Color sets color and a float
        // sets fillAmount. The check further down confirms that none of these calls added a
        // UILabel.
        panel["icon"].Set("tili");
        panel["icon"].Set(2);
        panel["icon"].Set(Color.red);
        panel["icon"].Set(0.25f);
        Assert.Equal("tili", icon.spriteName);
        Assert.Equal(2, icon.depth);
        Assert.Equal(Color.red, icon.color);
        Assert.Equal(0.25f, icon.fillAmount);
        Assert.Empty(icon.GetComponents<UILabel>());

        // The same Color that tints a sprite goes to backgroundColor when the target carries a
        // Camera.
        Camera camera = panel["camera"].target.gameObject.AddComponent<Camera>();
        panel["camera"].Set(Color.black);
        Assert.Equal(Color.black, camera.backgroundColor);

        // A bool sets the target's active state, a Vector3 sets localPosition, a Vector2 sets a
        // UIPanel's clipOffset, and a scroll view is given to a UIDragScrollView.
        panel["bar"].Set(false);
        Assert.False(panel["bar"].target.gameObject.activeSelf);
        panel["bar"].Set(new Vector3(1, 2, 3));
        panel["map"].Set(new Vector2(555, 0));
        UIScrollView scroll = Player.Placeholder("scroll").AddComponent<UIScrollView>();
        panel["row"].Set(scroll);
        Assert.Equal(new Vector3(1, 2, 3), panel["bar"].target.transform.localPosition);
        Assert.Equal(new Vector2(555, 0), panel["map"].target.GetComponent<UIPanel>().clipOffset);
        Assert.Same(scroll, panel["row"].target.GetComponent<UIDragScrollView>().scrollView);

        bool clicked = false;
        // A list of EventDelegate replaces the button's onClick list, and Set(null) leaves that
        // list empty.
        panel["btn"].Set(new List<EventDelegate> { new EventDelegate(() => clicked = true) });
        EventDelegate.Execute(panel["btn"].target.GetComponent<UIButton>().onClick);
        panel["btn"].Set(null);
        Assert.True(clicked);
        Assert.Empty(panel["btn"].target.GetComponent<UIButton>().onClick);

        // A bound tween takes its start under "from" and its end under any other key.
        TweenPosition tween = panel.gameObject.AddComponent<TweenPosition>();
        // A Binding can also be built by hand from just a key and a target, with no panel.
        new GameCtrlBase.Binding { key = "from", target = tween }.Set(Vector3.up);
        new GameCtrlBase.Binding { key = "to", target = tween }.Set(Vector3.right);
        Assert.Equal(Vector3.up, tween.from);
        Assert.Equal(Vector3.right, tween.to);
        // Setting from and to leaves the transform itself at zero.
        Assert.Equal(Vector3.zero, tween.transform.localPosition);
    }

    [Fact]
    public void IndexerSearchesTheListThenTheNearestOwnPart()
    {
        Player.Reset();
        GameCtrlBase panel = new GameObject("Panel").AddComponent<GameCtrlBase>();
        // The tree holds a "label" two levels down and another "label" directly under the panel,
        // which is inactive. It also holds a nested GameCtrlBase whose child "own" belongs to that
        // nested panel.
        GameObject deep = new GameObject("label");
        deep.transform.parent = new GameObject("group").transform;
        deep.transform.parent.parent = panel.transform;
        GameObject near = new GameObject("label");
        near.transform.parent = panel.transform;
        near.SetActive(false);
        GameCtrlBase child = new GameObject("row").AddComponent<GameCtrlBase>();
        child.transform.parent = panel.transform;
        new GameObject("own").transform.parent = child.transform;
        Transform listed = new GameObject("x").transform;
        panel.onSceneItems.Add(new KeyValuePair<string, GameCtrlBase.Binding>("listed", new GameCtrlBase.Binding { target = listed }));

        // An entry already in onSceneItems is returned before any child search is made.
        Assert.Same(listed, panel["listed"].target);
        // The shallower "label" wins over the deeper one even though it is inactive.
        Assert.Same(near.transform, panel["label"].target);
        // The found binding is appended to onSceneItems after the listed entry, so it sits at
        // index 1.
        Assert.Equal("label", panel.onSceneItems[1].Key);
        // The search does not enter a nested GameCtrlBase, so "own" gives a null target. Calling
        // Set on that null target on the next line must not throw.
        Assert.Null(panel["own"].target);
        panel["own"].Set(true);
        Assert.Same(child["own"].target, child.transform.GetChild(0));
    }

    [Fact]
    public void CloseRunsOnCloseAndDismissRunsOnDismissInstead()
    {
        Player.Reset();
        List<string> calls = new List<string>();
        GameCtrlBase panel = Panel("Panel");
        panel.onClose = () => calls.Add("close");
        panel.onDismiss = () => calls.Add("dismiss");

        // With onDismiss set, Dismiss runs only that callback and the panel survives the frame.
        panel.Dismiss();
        Player.Frame();
        Assert.Equal(new[] { "dismiss" }, calls);
        Assert.True(panel != null);

        panel.onDismiss = null;
        // With onDismiss cleared, Dismiss falls back to onClose and the panel is gone after one
        // frame, which Unity's overloaded == reports as null.
        panel.Dismiss();
        Player.Frame();
        Assert.Equal(new[] { "dismiss", "close" }, calls);
        Assert.True(panel == null);
    }

    [Fact]
    public void MessageBoxShowsCancelOnlyWithACallbackAndAnswersOnce()
    {
        Player.Reset();
        // The boxes are created under MessageBoxCtrl.parent, so it is set before ShowUp.
        MessageBoxCtrl.parent = Player.Placeholder("ui");
        int cancelled = 0;
        // The cancel button is shown here only because a cancel callback is passed. The plain box
        // below has no callback, so its cancel button is hidden.
        GameObject box = MessageBoxCtrl.ShowUp("sure?", null, () => cancelled++);
        GameObject plain = MessageBoxCtrl.ShowUp("done");
        MessageBoxCtrl ctrl = box.GetComponent<MessageBoxCtrl>();

        Assert.Equal("sure?", ctrl["content"].target.GetComponent<UILabel>().text);
        Assert.True(ctrl["cancel"].target.gameObject.activeSelf);
        Assert.False(plain.GetComponent<MessageBoxCtrl>()["cancel"].target.gameObject.activeSelf);
        // After OnCancel and one frame, the callback has run exactly once and the box is
        // destroyed.
        box.SendMessage("OnCancel");
        Player.Frame();
        Assert.Equal(1, cancelled);
        Assert.True(box == null);
    }

    // Bottom to top over 2 s: the bottom row rises to the middle in the first second, then the
    // middle and bottom rows go on to the top, and stay there.
    [Fact]
    public void SideToSideMaskMovesTheFirstVerticesThenTheRestAndStopsAtTheEdge()
    {
        Player.Reset();
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[10];
        // The effect is started at the current time with a 2 s duration. The checks trace the y
        // values: vertex 5 is at -25 after half a second, vertex 0 is at 25 after the next run,
        // and vertex 7 has reached the edge at 50 once the 2 s are past.
        RectMaskEffectUpdateBToT effect = new RectMaskEffectUpdateBToT(Time.time, 2f, 50f, 100f);

        Player.Run(0.5f);
        effect.UpdateEffect(mesh);
        Assert.Equal(-25f, mesh.vertices[5].y, 2);
        Assert.Equal(0f, mesh.vertices[0].y);

        Player.Run(1f);
        effect.UpdateEffect(mesh);
        Assert.Equal(25f, mesh.vertices[0].y, 2);

        Player.Run(3f);
        effect.UpdateEffect(mesh);
        Assert.Equal(50f, mesh.vertices[7].y, 2);
    }

    [Fact]
    public void ValueParseMapsPublicPropertiesByNameBothWays()
    {
        LocalSave save = new LocalSave { musicLock = true, soundLock = false, lastGetTime = "2024-01-02" };
        // ParseClassToJson gives a structure that Json.Serialize can write, and ParseJsonToClass
        // fills a new object by property name.
        string json = Json.Serialize(ValueParse.ParseClassToJson(save));
        LocalSave back = (LocalSave)ValueParse.ParseJsonToClass(typeof(LocalSave), Json.Deserialize(json));
        Assert.True(back.musicLock);
        Assert.False(back.soundLock);
        Assert.Equal("2024-01-02", back.lastGetTime);

        // A key that is left out keeps its default value (musicLock stays false), while an
        // explicit null sets the property to null.
        LocalSave partial = (LocalSave)ValueParse.ParseJsonToClass(typeof(LocalSave), new Hashtable { { "soundLock", true }, { "lastGetTime", null } });
        Assert.True(partial.soundLock);
        Assert.Null(partial.lastGetTime);
    }

    [Fact]
    public void WayPointsAreInNameOrderAndTheClosestIsFound()
    {
        Player.Reset();
        GameObject track = new GameObject("WayPoints");
        foreach (string name in new[] { "3", "1", "2", "10" })
        {
            GameObject point = new GameObject(name);
            point.transform.parent = track.transform;
            // Each point is placed at x = 10 × its name. The expected order 1, 2, 3, 10 is a
            // numeric order, since a text sort would put "10" before "2".
            point.transform.position = new Vector3(int.Parse(name) * 10, 0, 0);
        }
        WayPointManager manager = track.AddComponent<WayPointManager>();

        Assert.Same(manager, WayPointManager.instance);
        Assert.Equal(new[] { "1", "2", "3", "10" }, System.Array.ConvertAll(manager.wayPointArray, t => t.name));
        // The point (33,0,5) is about 5.8 from point 3 at x 30 and about 13.9 from point 2 at x
        // 20. The far point at x 500 picks the last point, at x 100.
        Assert.Equal("3", manager.GetClosestWP(manager.wayPointArray, new Vector3(33, 0, 5)).name);
        Assert.Equal("10", manager.GetClosestWP(manager.wayPointArray, new Vector3(500, 0, 0)).name);
    }

    [Fact]
    public void MapAndCarSettingsComeFromTheirRows()
    {
        TestGame.Start();
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        // The MainCamera tag lets Camera.main find this camera for the far clip setting.
        camera.tag = "MainCamera";
        Light light = new GameObject("Light").AddComponent<Light>();

        RenderSettingManager.InitRenderSetting(8);
        CarLightSettingManager.InitCarLightSetting(8, light);
        SysCarLowModelColorSettings low = CarColorSettingManager.InitCarLowModelColorSetting(3);

        SysRenderSettings render = LocalDataService.GetSysRenderSettingsById(8);
        float[] fog = Tools.ParseStringToColorRGBA(render.fogColor);
        Assert.Equal(new Color(fog[0], fog[1], fog[2], fog[3]), RenderSettings.fogColor);
        Assert.True(RenderSettings.fog);
        Assert.Equal(render.cameraFarClip, camera.farClipPlane);
        SysCarLightSettings row = LocalDataService.GetSysCarLightSettingsById(8);
        Assert.Equal(row.range, light.range);
        // The row stores the mask as text and the light type by name, so both are converted before
        // they are compared.
        Assert.Equal(int.Parse(row.mask), light.cullingMask);
        Assert.Equal(row.type, light.type.ToString());
        // The low-model setting takes color1 from the high-model row with the same id, 3.
        Assert.Equal(LocalDataService.GetSysCarHighModelColorSettingsById(3).color1, low.color1);
        Assert.Equal(3, low.id);
    }

    [Fact]
    public void TutorialShowsTheCurrentStepAndSavesTheNext()
    {
        TestGame.Start();
        // The tutorial reads its step from GameManager.playerInfo, so this is loaded before the
        // tutorial is opened.
        GameManager.playerInfo = LocalDataService.GetPlayerInfo();
        int step = GameManager.playerInfo.gameguide;

        GameObject tutorial = GameTutorialManager.OpenGameTutorial(Player.Placeholder("uiroot"));

        Assert.Contains(tutorial.GetComponent<GameTutorialManager>().onSceneItems, item => item.Key == "step" + step);
        // Opening the tutorial shows the current step and saves step + 1 at once.
        Assert.Equal(step + 1, LocalDataService.GetPlayerInfo().gameguide);
    }

    [Fact]
    public void TheRacesFirstMusicIsItsBackgroundAndLaterMusicGoesUnderTheAudioRoot()
    {
        Player.Reset();
        // Five scenes are registered so that index 4, the match scene, can be loaded.
        for (int i = 0; i < 5; i++) Player.RegisterScene("scene" + i, () => { });
        Player.LoadLevel(4);
        GameManager.instance = Player.Placeholder("GameManager").AddComponent<GameManager>();
        // Disabling the GameManager keeps its Update from running during the test.
        GameManager.instance.enabled = false;
        UIManager.musicLock = true;

        // The first track becomes the looping background in GameManager.gamebgm with no parent.
        // The later track is added under audioroot as a child named after the clip, and gamebgm is
        // left unchanged.
        GameAudioManager.PlayBGM("game_environment");
        GameObject background = GameManager.gamebgm;
        GameAudioManager.PlayBGM("game_victory");

        Assert.True(background.GetComponent<AudioSource>().loop);
        Assert.Null(background.transform.parent);
        Assert.Same(background, GameManager.gamebgm);
        Assert.Equal("game_victory", GameManager.instance["audioroot"].target.transform.GetChild(0).name);
    }
}
