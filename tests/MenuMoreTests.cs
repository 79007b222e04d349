using UnityEngine;
using Xunit;

// The menu jobs of issue 6, items 5-8: the map, achievements, rankings and settings.
public class MenuMoreTests
{
    // A player who chose a role on the first run and has these diamonds; level 2 is cleared with
    // three stars and a best time, level 3 is the current one; the next start follows.
    static void Played(int diamond)
    {
        TestGame.Start();
        TestGame.Run("Openning EnterScene", "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3");
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        player.diamond = diamond;
        player.isFirstGame = true;
        LocalDataService.UpdatePlayerInfo(player);
        DyMapInfo cleared = LocalDataService.GetDyMapInfoById(2);
        cleared.state = 0;
        cleared.star = 3;
        cleared.btime = "01:23.456";
        LocalDataService.UpdateDyMap(cleared);
        DyMapInfo current = LocalDataService.GetDyMapInfoById(3);
        current.state = 1;
        LocalDataService.UpdateDyMap(current);
        TestGame.Restart();
    }

    // The map opens on the current level; choosing level 2 shows its targets, rewards and best
    // time, and starting it spends its stamina and loads it through the loading scene.
    [Fact]
    public void MapShowsTheChosenLevelAndStartsItThroughLoading()
    {
        Played(20);
        string output = TestGame.Run("Openning EnterScene", "MainMenuUIPanel StartGame", "map02 SelectLevel",
            "MainMapUIPanel OpenMainConfigureUI", "MainConfigureUIpanel StartGame", "wait 3");

        string map = output.Substring(0, output.IndexOf("[scene] Loading"));
        Assert.Contains("MainMapUIPanel/cityname: 广州", map);
        Assert.Contains("MainMapUIPanel/cityname: 上海", map);
        Assert.Contains("MainMapUIPanel/target: 前三名到达终点", map);
        Assert.Contains("MainMapUIPanel/rewardmoney: 300", map);
        Assert.Contains("MainMapUIPanel/btime: 01:23.456", map);
        Assert.Contains("MainConfigureUIpanel/levelname: 1.初出茅庐", map);
        Assert.DoesNotContain("Exception: ", map);
        Assert.Contains("[scene] MainGame", output);
        Assert.Equal(2, GameManager.stMapInfo.id);
        Assert.Equal(30 - 5, LocalDataService.GetPlayerInfo().sp);
    }

    // A locked level shows the unlock button instead of the start; a cleared row holds its stars;
    // unlocking all with too few diamonds opens the diamonds pack and unlocks nothing.
    [Fact]
    public void ALockedLevelOffersTheUnlockAndShortDiamondsOpenThePack()
    {
        Played(20);
        TestGame.Run("Openning EnterScene", "MainMenuUIPanel StartGame", "map04 SelectLevel", "MainMapUIPanel UnlockAllLevels");

        Assert.Null(GameObject.Find("MainMapUIPanel/start"));
        Assert.NotNull(GameObject.Find("MainMapUIPanel/unlock"));
        Assert.Equal(3, GameObject.Find("map02/mapstargrid").transform.childCount);
        Assert.NotNull(GameObject.Find("PurchaseBox/gift2"));
        Assert.Equal(2, LocalDataService.GetDyMapInfoById(4).state);
        Assert.Equal(20, LocalDataService.GetPlayerInfo().diamond);
    }

    // Unlocking all levels costs 300 diamonds, makes the last level the current one, and completes
    // its achievement, whose box pops up back in the main menu.
    [Fact]
    public void UnlockingAllLevelsCompletesItsAchievement()
    {
        Played(350);
        string output = TestGame.Run("Openning EnterScene", "MainMenuUIPanel StartGame", "MainMapUIPanel UnlockAllLevels",
            "MainMapUIPanel BackMainMenu");

        Assert.Contains("AchievementBox/content: 解锁全部关卡", output);
        Assert.Equal(50, LocalDataService.GetPlayerInfo().diamond);
        Assert.Equal(0, LocalDataService.GetDyMapInfoById(4).state);
        Assert.Equal(1, LocalDataService.GetDyMapInfoById(22).state);
        Assert.True(LocalDataService.GetAllAchievements()[27].iscomplete);
    }

    // A first star upgrade completes its achievement: the box pops up and leads to the general
    // list, where the reward is claimed and saved once, and a completed car reward gives that
    // car's soul; the tabs switch between the two lists.
    [Fact]
    public void AnAchievementPopsUpAndItsRewardIsClaimedOnce()
    {
        Played(100);
        Achievement carSoul = LocalDataService.GetAllAchievements()[26];
        carSoul.iscomplete = true;
        LocalDataService.UpdateAchievement(carSoul);
        string output = TestGame.Run("Openning EnterScene", "MainMenuUIPanel Compose", "AchievementBox OpenAchievementUI",
            "037AchievementChild/gainbtn OnClick", "MessageBox OnOk", "037AchievementChild/gainbtn OnClick",
            "027AchievementChild/gainbtn OnClick", "MessageBox OnOk", "AchievementPanel SwtichAchievements 0");

        Assert.Contains("AchievementBox/content: 首次强化车辆", output);
        Assert.Contains("normalachievements/136AchievementChild/progresslabel: 50/1000", output);
        Assert.Contains("normalachievements/037AchievementChild/gainlabel: 领取", output);
        Assert.Contains("037AchievementChild/gainlabel: 已领取", output);
        Assert.Contains("MessageBox/content: 恭喜你，获得钻石！", output);
        Assert.Contains("AchievementPanel/diamond: 60", output);
        Assert.Equal(100 - 50 + 10, LocalDataService.GetPlayerInfo().diamond);
        Assert.True(LocalDataService.GetAllAchievements()[36].isgain);
        Assert.Equal(1, LocalDataService.GetObjectComponentInfoBycarStId(carSoul.rewardid).num);
        Assert.NotNull(GameObject.Find("AchievementPanel/levelachievements"));
        Assert.Null(GameObject.Find("AchievementPanel/normalachievements"));
    }

    // Four star upgrades lift the player's fight points past rivals 51, 50 and 49, who each move
    // down one place, none lost or doubled; the mileage tab shows the player's own mileage rank.
    [Fact]
    public void UpgradesRaiseThePlayersFightPointRank()
    {
        Played(200);
        string output = TestGame.Run("Openning EnterScene", "MainMenuUIPanel Compose", "MainMenuUIPanel Compose",
            "MainMenuUIPanel Compose", "MainMenuUIPanel Compose", "MainMenuUIPanel OpenRankUI", "RankPanel ShowRankList mileage");

        Assert.Contains("RankPanel/myrank: NO.49", output);
        Assert.Contains("RankPanel/myfightpoint: 7548", output);
        Assert.Contains("RankPanel/myrank: NO.132254", output);
        Assert.Contains("RankPanel/rankgrid/RankChild/num: 204000", output);
        Assert.Equal("车队49", LocalDataService.GetStFightPointRankById(50).name);
        Assert.Equal("车队50", LocalDataService.GetStFightPointRankById(51).name);
        Assert.Equal("车队51", LocalDataService.GetStFightPointRankById(52).name);
        Assert.Equal(7548, LocalDataService.GetPlayerInfo().fightpoint);
    }

    // A player ranked first still has a stronger car's fight points saved, and stays first.
    [Fact]
    public void UpgradesOfThePlayerRankedFirstRaiseTheirFightPoints()
    {
        Played(100);
        StFightPointRank first = LocalDataService.GetStFightPointRankById(1);
        first.name = LocalDataService.GetPlayerInfo().teamname;
        first.fightpoint = 6540;
        LocalDataService.UpdateStFightPointRank(first);
        TestGame.Run("Openning EnterScene", "MainMenuUIPanel Compose");

        Assert.True(LocalDataService.GetPlayerInfo().fightpoint > 6540);
        Assert.Equal(1, LocalDataService.GetMyStFightPointRank(first.name).id);
    }

    // The settings switch music and sound off, saved and applied to the menu music, and shown so
    // on the next start; more games and exit go to the phone.
    [Fact]
    public void SettingsSwitchMusicAndSoundAndReachThePhone()
    {
        Played(20);
        string output = TestGame.Run("Openning EnterScene", "MainMenuUIPanel ApplicationQuit", "SetChild MusciCtr btn_1",
            "SetChild MusciCtr btn_0", "SetChild MoreGames", "SetChild ApplicationQuit btn_1");

        Assert.Contains("SetChild/btnm1: off", output);
        Assert.Contains("SetChild/btns0: off", output);
        Assert.True(Openning.uibgm.GetComponent<AudioSource>().mute);
        Assert.Contains("phone: MoreGames", output);
        Assert.Contains("phone: ExitGame", output);
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.False(player.music);
        Assert.False(player.sound);

        TestGame.Restart();
        output = TestGame.Run("Openning EnterScene", "MainMenuUIPanel ApplicationQuit", "SetChild ApplicationQuit btn_0");
        Assert.Contains("SetChild/btnm1: off", output);
        Assert.False(UIManager.MusicLock);
        Assert.Null(GameObject.Find("SetChild"));
    }
}
