using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The match (scene 4), reached from the start as a player does: role, main menu, map, level,
// level setup, start.
public class MatchTests
{
    static int level;

    // A fresh first game with the level opened; behind: the player starts behind the rivals.
    static void Start(int mapId, bool behind = false)
    {
        TestGame.Start();
        level = mapId;
        // The last test's match would still count as running, and its failure as the level the
        // menu recommends a car for.
        GameManager.isGaming = false;
        MainMenuUICtrl.needRecommended = false;
        DyMapInfo map = LocalDataService.GetDyMapInfoById(mapId);
        map.state = 1;
        LocalDataService.UpdateDyMap(map);
        if (behind)
        {
            Resources.Load<GameObject>("Scene/Play/Play" + mapId).transform.Find("SpawnPoints/spawn0").localPosition = new Vector3(0f, 0f, -20f);
        }
    }

    // Plays from the start into the level set up by Start (the match scene loads 0.9 s into the
    // last of these lines' second), then the steps (TestGame.Run's). Returns the screen.
    static string Play(params object[] steps)
    {
        return TestGame.Run(new object[] { new[] { "Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 2", "SelectRoleUIPanel RandomTeamName",
            "SelectRoleUIPanel ConfirmRoleMan", "wait 3", "MainMenuUIPanel StartGame", "map" + level.ToString("00") + " SelectLevel",
            "MainMapUIPanel OpenMainConfigureUI", "MainConfigureUIpanel StartGame" } }.Concat(steps).ToArray());
    }

    static string[] Repeat(int n, params string[] lines)
    {
        var list = new List<string>();
        for (int i = 0; i < n; i++) list.AddRange(lines);
        return list.ToArray();
    }

    // Job 1: the chosen level's match is built from its data: render settings, the player's car
    // with its HP, the rivals of enemy_1..5, the camera on the car, the minimap, the track's two
    // coins counted, and the HUD with the player's stock, the laps and the target.
    [Fact]
    public void StartingALevelBuildsItsMatch()
    {
        Start(2);
        string screen = Play("wait 1");

        StMapInfo map = LocalDataService.GetStMapInfoById(2);
        SysRenderSettings render = LocalDataService.GetSysRenderSettingsById(map.st_id);
        int rivals = Array.FindAll(new[] { map.enemy_1, map.enemy_2, map.enemy_3, map.enemy_4, map.enemy_5 }, e => e != "null").Length;
        Assert.Equal(render.fogDensity, RenderSettings.fogDensity);
        Assert.Equal(render.cameraFarClip, Camera.main.farClipPlane);
        Assert.Equal(1 + rivals, GameManager.cars.Count);
        Assert.Same(GameManager.currentCar["cameraviewpoint"].target.transform, CarCamera.instance.target);
        Assert.NotNull(MiniMapManager.minimapCamera);
        Assert.Equal(2, SceneItemManager.coinNum);
        Assert.Contains("MainGameUIPanel/hp: " + LocalDataService.GetDyCarInfoByStId(1).hp, screen);
        Assert.Contains("MainGameUIPanel/num1: 2", screen);
        Assert.Contains("MainGameUIPanel/totalracenum: " + map.laps, screen);
        Assert.Contains("MainGameUIPanel/totalranknum: " + (1 + rivals), screen);
        Assert.Contains("MainGameUIPanel/targettext: " + map.target, screen);
        Assert.DoesNotContain("Exception", screen);
    }

    // Job 3: nothing drives before 3-2-1-Go; then the stock's items, a rival's hit, the first
    // tutorial (gameguide saved), the role's skill (shield) on its power point, the A key and the
    // HUD's turn button.
    [Fact]
    public void AfterTheCountdownTheControlsDriveTheCar()
    {
        Start(2);
        string screen = Play("MainGameUIPanel NOS", (Action)(() => Assert.False(GameManager.isGaming)),
            "wait 3.5", (Action)(() => Assert.True(GameManager.isGaming)),
            "MainGameUIPanel NOS", "MainGameUIPanel Magnet", "trigger CarAI Car", "MainGameUIPanel Fix",
            "trigger TutorialTrigger0 pengzhuang", (Action)(() => Assert.NotNull(GameObject.Find("GameTutorial"))), "GameTutorial Close",
            "skill OnClick", "trigger CarAI Car",
            "press A", (Action)(() => Assert.True(GameManager.currentCar.steer < 0f)),
            "release A", "MainGameUIPanel TurnRight", (Action)(() => Assert.True(GameManager.currentCar.steer > 0f)));

        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { player.nos, player.magnet, player.fix, player.gameguide });
        int hit = screen.IndexOf("MainGameUIPanel/hp: 291");
        Assert.True(hit > 0 && screen.IndexOf("MainGameUIPanel/hp: 300", hit) > hit);
        Assert.Contains("MainGameUIPanel/energy/point0: pointdark", screen);
        Assert.DoesNotContain("MainGameUIPanel/hp: 282", screen);
        Assert.Null(GameObject.Find("GameTutorial"));
        Assert.DoesNotContain("Exception", screen);
    }

    // Job 3: a rival's hit is a sound, not music: with sounds off and music on it plays nothing (a
    // blank clip's sound goes at the end of the frame, so the hit is looked at within it).
    [Fact]
    public void WithSoundsOffARivalsHitIsSilent()
    {
        Start(2);
        Play("wait 4", (Action)(() =>
        {
            UIManager.SoundLock = false;
            UIManager.MusicLock = true;
            Player.Trigger(GameObject.Find("CarAI"), GameObject.Find("Car"), true);
            Assert.Null(GameObject.Find("game_crash_strike"));
        }));
    }

    // Job 3: a drift (the car at speed on a turn button) begun within 2 s of the last one's end
    // keeps its trail.
    [Fact]
    public void ANewDriftKeepsItsTrail()
    {
        Start(2);
        Action speed = () => GameManager.currentCar.rigidbody.velocity = GameManager.currentCar.transform.forward * 50f;
        Play("wait 4", speed, "MainGameUIPanel TurnRight", (Action)(() => Assert.True(GameManager.currentCar.isDrift)), "MainGameUIPanel StopTurnRight",
            speed, "MainGameUIPanel TurnRight", "wait 1", (Action)(() => Assert.True(GameManager.currentCar.isDrift && EffectManager.drift != null)));
    }

    // Job 3 and 6: HP run down by a rival's hits destroys the car; the revive offer goes to the
    // phone, which answers unpaid, so the match fails on HP and pays the coin picked up, no reward
    // and no best time; the result offers a retry, which pays the level's stamina and starts it
    // again.
    [Fact]
    public void AtHPZeroTheUnpaidReviveFailsTheMatch()
    {
        Start(2);
        string screen = Play("wait 4", "trigger Coin(Clone) Car", Repeat(80, "trigger CarAI Car"),
            (Action)(() => Assert.NotNull(GameObject.Find("PurchaseBox"))), "PurchaseBox Buy", "wait 6",
            (Action)(() => Assert.Equal(RaceManager.FailedType.HP, RaceManager.failedType)), "MainGameResultUIPanel ReloadLevel", "wait 1");

        Assert.Contains("MainGameUIPanel/hp: 0", screen);
        Assert.Contains("phone: Pay", screen);
        Assert.Contains("MainGameResultUIPanel/title: failed", screen);
        Assert.Contains("MainGameResultUIPanel/reward: 1金币", screen);
        Assert.Equal(2000 + 1, LocalDataService.GetPlayerInfo().money);
        Assert.Equal(2, screen.Split("[scene] MainGame").Length - 1);
        Assert.Equal(30 - 2 * 5, LocalDataService.GetPlayerInfo().sp);
        Assert.Equal(0, LocalDataService.GetDyMapInfoById(2).star);
        Assert.Equal("00:00.000", LocalDataService.GetDyMapInfoById(2).btime);
        Assert.DoesNotContain("Exception", screen);
    }

    // Job 4 (KnockOut): each round's timer eliminates the last car; a leader survives all five
    // rounds and wins with three stars (first in every round).
    [Fact]
    public void KnockOutRoundsEliminateTheLastCar()
    {
        Start(5);
        string screen = Play("wait 72");

        int last = 0;
        for (int rank = 6; rank >= 2; rank--)
        {
            int at = screen.IndexOf("MainGameUIPanel/knocktarget: 第" + rank + "名被淘汰了！");
            Assert.True(at > last);
            last = at;
        }
        Assert.Contains("MainGameResultUIPanel/title: successed", screen);
        Assert.Equal(3, LocalDataService.GetDyMapInfoById(5).star);
        Assert.DoesNotContain("Exception", screen);
    }

    // Job 2 and 4: the last car in the first knockout round is the player: the failure is shown,
    // then one of the failure conversations, then the failed result; the level keeps no star.
    [Fact]
    public void ThePlayerLastInAKnockOutRoundFails()
    {
        Start(5, true);
        string screen = Play("wait 20", (Action)(() => Assert.True(MainGameUICtrl.instance["failed_knockout"].target.gameObject.activeSelf)), "wait 6");

        Assert.Contains("MainGameUIPanel/ranknum: 6", screen);
        Assert.Contains(new[] { 992, 993, 994, 995, 996, 997, 998, 999 },
            id => screen.Contains("FailedConversationPanel/content: " + LocalDataService.GetConversationByID(id).content + "\n"));
        Assert.True(screen.IndexOf("FailedConversationPanel") < screen.IndexOf("MainGameResultUIPanel/title: failed"));
        Assert.Equal(0, LocalDataService.GetDyMapInfoById(5).star);
        Assert.DoesNotContain("Exception", screen);
    }

    // Job 4 (TimeLimit and Crash): the clock running out fails the match with its own type; the
    // time-limit clock then shows the limit.
    [Fact]
    public void TimeLimitAndCrashEndOnTheirTimer()
    {
        Start(4);
        string timeLimit = Play("wait 155", (Action)(() => Assert.True(MainGameUICtrl.instance["failed_timelimit"].target.gameObject.activeSelf)));
        Start(6);
        string crash = Play("wait 125", (Action)(() => Assert.True(MainGameUICtrl.instance["failed_crash"].target.gameObject.activeSelf)));

        Assert.Contains("MainGameUIPanel/curtime: " + Tools.ParseTimeToString(150 * 1000), timeLimit);
        Assert.Contains("MainGameUIPanel/time: 00:05.000", crash);
        Assert.DoesNotContain("Exception", timeLimit + crash);
    }

    // Job 4 (Racing): finishing the laps out of the top three fails on rank.
    [Fact]
    public void FinishingOutOfTheTopThreeFailsOnRank()
    {
        Start(2, true);
        string screen = Play("wait 4", Repeat(3, Finish), (Action)(() => Assert.True(MainGameUICtrl.instance["failed_rank"].target.gameObject.activeSelf)));

        Assert.Contains("MainGameUIPanel/ranknum: 4", screen);
        Assert.DoesNotContain("Exception", screen);
    }

    // Job 5: pause shows the level, resume lets time run again, restart pays the level's stamina
    // and loads the match again, back to the menu leaves it.
    [Fact]
    public void PauseResumesRestartsOrLeaves()
    {
        Start(2);
        string screen = Play("wait 5", "MainGameUIPanel Pause", (Action)(() => Assert.Equal(0f, Time.timeScale)),
            "PauseUICtrl HidePauseUICtrl", (Action)(() => Assert.Equal(1f, Time.timeScale)),
            "MainGameUIPanel Pause", "PauseUICtrl ReloadLevel", "wait 1", "MainGameUIPanel Pause", "PauseUICtrl BackToMenu", "wait 3");

        Assert.Contains("PauseUICtrl/levelname: 1.初出茅庐", screen);
        Assert.Equal(2, screen.Split("[scene] MainGame").Length - 1);
        Assert.Contains("MainMenuUIPanel/vit: 20", screen.Substring(screen.LastIndexOf("[scene] UIGame")));
        Assert.Equal(20, LocalDataService.GetPlayerInfo().sp);
        Assert.DoesNotContain("Exception", screen);
    }

    // Job 5: a restart without the stamina for it offers the stamina gift box instead.
    [Fact]
    public void RestartWithoutStaminaOffersTheStaminaBox()
    {
        Start(2);
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        player.sp = 5;
        LocalDataService.UpdatePlayerInfo(player);
        string screen = Play("wait 5", "MainGameUIPanel Pause", "PauseUICtrl ReloadLevel");

        Assert.True(GameObject.Find("PurchaseBox").transform.Find("gift1").gameObject.activeSelf);
        Assert.Equal(1, screen.Split("[scene] MainGame").Length - 1);
        Assert.Equal(0, LocalDataService.GetPlayerInfo().sp);
    }

    // Job 6: a won Racing level: three stars for its time (each target saved), its money and
    // diamonds, the level passed and the next one opened, the mileage with the rank-up panel (the
    // player's row in thousands, rivals 42 to 51 one place down), then back to the menu.
    [Fact]
    public void WinningSavesTheResultAndOpensTheNextLevel()
    {
        Start(2);
        DyRoleInfo role = LocalDataService.GetDyRoleById(3);
        role.mileage = 40000;
        LocalDataService.UpdateDyRole(role);
        string screen = Play("wait 4", Repeat(3, Finish), "wait 10", "MainGameResultUIPanel BackToMenu", "wait 3");

        StMapInfo map = LocalDataService.GetStMapInfoById(2);
        DyMapInfo passed = LocalDataService.GetDyMapInfoById(2);
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        bool diamonds = screen.Contains("MainGameResultUIPanel/reward: " + map.rewardmoney + "金币 " + map.rewarddiamond + "钻石");
        Assert.Contains("MainGameResultUIPanel/title: successed", screen);
        Assert.Equal(new[] { 0, 3, 1 }, new[] { passed.state, passed.star, LocalDataService.GetDyMapInfoById(3).state });
        Assert.Equal(new[] { true, true, true }, new[] { passed.target0, passed.target1, passed.target2 });
        Assert.Equal(2000 + map.rewardmoney, player.money);
        Assert.Equal(20 + (diamonds ? map.rewarddiamond : 0), player.diamond);
        Assert.True(LocalDataService.GetDyRoleById(3).mileage > 40000 + map.mileage);
        Assert.Contains("RankUpPanel/myrank: NO.", screen);
        Assert.Equal(LocalDataService.GetDyRoleById(3).mileage / 1000, LocalDataService.GetMyStMileageRank(player.teamname).mileage);
        Assert.Equal("车手51", LocalDataService.GetStMileageRankById(52).name);
        Assert.Contains("MainMenuUIPanel/tmoney: " + player.money, screen.Substring(screen.LastIndexOf("[scene] UIGame")));
        Assert.DoesNotContain("Exception", screen);
    }

    // The track's items and volumes act when the player's car enters them: a coin, an oil barrel,
    // a curve, the slopes, a speed-up zone and an NPC route's spawn (a freeze ends on landing, a
    // hole hides the snow only where there is some).
    [Fact]
    public void TheTracksItemsAndVolumesActOnThePlayersCar()
    {
        Start(2);
        string screen = Play("wait 4", "trigger Coin(Clone) Car", "trigger OilBarrel(Clone) Car", "trigger Curve pengzhuang", "trigger SlopeUp pengzhuang",
            "trigger SlopeDown pengzhuang", "trigger Freeze pengzhuang", "trigger SpeedUp pengzhuang", "trigger 1-1 pengzhuang", "trigger Hole pengzhuang");

        CarCtrl car = GameManager.currentCar;
        Assert.Equal(new[] { true, true, true }, new[] { car.isCurveRoad, car.isUpSlope, car.isDownSlope });
        Assert.Equal(2f, car.speedCorrected);
        Assert.Single(GameManager.instance["carroot"].target.GetComponentsInChildren<CarNPCCtrl>());
        Assert.Contains("MainGameUIPanel/gold: 1", screen);
        Assert.Contains("MainGameUIPanel/hp: 280", screen);
        Assert.DoesNotContain("Exception", screen);
    }

    // The showroom's test drive: map 13 with no money counted, and its end button back to the menu.
    [Fact]
    public void ATestDriveEndsBackInTheMenu()
    {
        Start(13);
        string screen = TestGame.Run("Openning EnterScene", "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3",
            "MainMenuUIPanel TestDrive", "wait 5", "MainGameUIPanel BackToMenu", "wait 3");

        Assert.Equal(13, GameManager.stMapInfo.id);
        Assert.Contains("MainGameUIPanel/gold: -", screen);
        Assert.Contains("[scene] UIGame", screen.Substring(screen.IndexOf("[scene] MainGame")));
        Assert.False(GameManager.isTestDriveMode);
        Assert.DoesNotContain("Exception", screen);
    }

    static readonly string[] Finish = { "trigger TerminalStart pengzhuang", "trigger TerminalEnd pengzhuang", "untrigger TerminalEnd pengzhuang" };
}
