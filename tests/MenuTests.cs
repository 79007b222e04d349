using System;
using UnityEngine;
using Xunit;

// The menu jobs of issue 6, items 1-4: role and team, the showroom, stamina, props and level setup.
public class MenuTests
{
    // A player who chose a role on the first run, then has this much money, diamonds and stamina
    // and has taken the pack of a first game (PurchaseBox 8); the next start follows.
    static void Chosen(int money, int diamond, int sp, string sptime = "")
    {
        TestGame.Start();
        TestGame.Run("Openning EnterScene", "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3");
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        player.money = money;
        player.diamond = diamond;
        player.sp = sp;
        player.sptime = sptime;
        player.isFirstGame = true;
        LocalDataService.UpdatePlayerInfo(player);
        TestGame.Restart();
    }

    // Tapping the role already shown keeps it; confirming unlocks it and enters the team in both
    // rankings.
    [Fact]
    public void ReselectingTheShownRoleKeepsItAndConfirmUnlocksIt()
    {
        TestGame.Start();
        TestGame.Run("Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 1", "SelectRoleUIPanel RandomTeamName",
            "SelectRoleUIPanel ConfirmRoleMan", "wait 3");

        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(2, player.roleid);
        Assert.Equal(1, LocalDataService.GetDyRoleById(2).unlock);
        Assert.Equal(6540, LocalDataService.GetMyStFightPointRank(player.teamname).fightpoint);
        Assert.NotNull(LocalDataService.GetMyStMileageRank(player.teamname));
    }

    // The arrows show each car's stats, price and combat points; buying with coins and with
    // diamonds, a star upgrade and a colour are saved.
    [Fact]
    public void ShowroomBrowsesBuysUpgradesAndColoursCars()
    {
        Chosen(20000, 500, 30);
        string output = TestGame.Run("Openning EnterScene", "MainMenuUIPanel RightArrow", "MainMenuUIPanel BuyCar",
            "MainMenuUIPanel RightArrow", "MainMenuUIPanel RightArrow", "MainMenuUIPanel BuyCar",
            "MainMenuUIPanel Compose", "MainMenuUIPanel ChangeCarColour 2");

        Assert.Contains("MainMenuUIPanel/tmoney: 20000", output);
        Assert.Contains("MainMenuUIPanel/carname: 疾风", output);
        Assert.Contains("MainMenuUIPanel/price: 8000金币", output);
        Assert.Contains("MainMenuUIPanel/combatnum: 6820", output);
        Assert.Contains("MainMenuUIPanel/hascarnum: 2", output);
        Assert.Contains("MainMenuUIPanel/price: 300钻石", output);
        Assert.Contains("MainMenuUIPanel/carlevel:  1", output);
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(12000, player.money);
        Assert.Equal(500 - 300 - 50, player.diamond);
        Assert.Equal(4, player.carid);
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(2));
        DyCarInfo upgraded = LocalDataService.GetDyCarInfoByStId(4);
        Assert.Equal(1, upgraded.star);
        Assert.Equal(340 + 20, upgraded.hp);
        Assert.Equal(2, upgraded.color);
        // Colour slot 2 of car 4's settings tints the body part "cheshen" 30,80,200.
        Material body = MainMenuUICtrl.instance.curCar.transform.Find("cheshen").renderer.materials[0];
        Assert.Equal(new Color(30 / 255f, 80 / 255f, 200 / 255f), body.GetColor("_Color"));
        Assert.DoesNotContain("Exception: ", output);
    }

    // A colour entry's "null" colour leaves that colour of the material as it was.
    [Fact]
    public void AColourEntryWithANullColourLeavesThatColour()
    {
        TestGame.Start();
        TestGame.Run("Openning EnterScene", "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3");
        GameObject car = MainMenuUICtrl.instance.curCar;
        Material body = car.transform.Find("cheshen").renderer.materials[0];
        Color reflect = body.GetColor("_ReflectColor");

        Tools.ChangeCarHighModelColor(car, null, new[] { "cheshen-30,80,200-null" }, 0);
        Assert.Equal(new Color(30 / 255f, 80 / 255f, 200 / 255f), body.GetColor("_Color"));
        Assert.Equal(reflect, body.GetColor("_ReflectColor"));
    }

    // Short of coins or diamonds, buying a car or a star opens the matching pack and saves nothing.
    [Fact]
    public void ShowroomOpensAPackWhenMoneyFallsShort()
    {
        Chosen(2000, 20, 30);
        TestGame.Run("Openning EnterScene", "MainMenuUIPanel RightArrow", "MainMenuUIPanel BuyCar",
            "MainMenuUIPanel LeftArrow", "MainMenuUIPanel Compose");

        // The coins pack shows its part gift3, the diamonds pack gift2.
        Assert.NotNull(GameObject.Find("gift3"));
        Assert.NotNull(GameObject.Find("gift2"));

        Assert.Single(LocalDataService.GetAllDyCarInfo());
        Assert.Equal(0, LocalDataService.GetDyCarInfoByStId(1).star);
        Assert.Equal(2000, LocalDataService.GetPlayerInfo().money);
        Assert.Equal(20, LocalDataService.GetPlayerInfo().diamond);
    }

    // Back from a lost level 5 whose car is not owned, the menu shows that car with the advice to
    // buy it.
    [Fact]
    public void AfterALostLevelTheMenuRecommendsItsCar()
    {
        Chosen(2000, 20, 30);
        // What RaceManager.RaceFailedEvent leaves for the menu.
        MainMenuUICtrl.lastLevel = 5;
        MainMenuUICtrl.needRecommended = true;
        string output = TestGame.Run("Openning EnterScene");

        Assert.Contains("MainMenuUIPanel/recommended1label: 购买车辆可以", output);
        Assert.Contains("MainMenuUIPanel/carname: 雷鸣", output);
        Assert.Equal(LocalDataService.GetStMapInfoById(5).st_carid, LocalDataService.GetPlayerInfo().carid);
        Assert.False(MainMenuUICtrl.needRecommended);
    }

    // An hour and five minutes offline give 65 points on start; each tick gives one more, shown and
    // saved.
    [Fact]
    public void StaminaGrowsOfflineAndByTheTick()
    {
        Chosen(2000, 20, 20, DateTime.Now.AddMinutes(-65).ToString());
        string output = TestGame.Run("Openning EnterScene", "wait 61");

        Assert.Contains("MainMenuUIPanel/vit: 85", output);
        Assert.Contains("MainMenuUIPanel/vit: 86", output);
        Assert.Equal(86, LocalDataService.GetPlayerInfo().sp);
    }

    // Stamina stops at 99, offline and by the tick.
    [Fact]
    public void StaminaStopsAt99()
    {
        Chosen(2000, 20, 95, DateTime.Now.AddMinutes(-10).ToString());
        string output = TestGame.Run("Openning EnterScene", "wait 61");

        Assert.Contains("MainMenuUIPanel/vit: 99", output);
        Assert.DoesNotContain("MainMenuUIPanel/vit: 100", output);
        Assert.Equal(99, LocalDataService.GetPlayerInfo().sp);
    }

    // 999 is unlimited stamina: shown as MAX, never raised or capped.
    [Fact]
    public void Stamina999IsKeptAsUnlimited()
    {
        Chosen(2000, 20, 999, DateTime.Now.AddMinutes(-10).ToString());
        string output = TestGame.Run("Openning EnterScene", "wait 61", "MainMenuUIPanel OpenGift1Box");

        Assert.Contains("MainMenuUIPanel/vit: MAX", output);
        Assert.Contains("MessageBox/content: 您的体力已经达到MAX！", output);
        Assert.Equal(999, LocalDataService.GetPlayerInfo().sp);
    }

    // From the map to the level setup: its level and car, props bought and saved, a one-game
    // boost only once, then the race starts for the level's stamina.
    [Fact]
    public void LevelSetupSellsPropsAndStartsTheRace()
    {
        Chosen(2000, 20, 30);
        string output = TestGame.Run("Openning EnterScene", "MainMenuUIPanel StartGame", "MainMapUIPanel OpenMainConfigureUI",
            "MainConfigureUIpanel CostProps 1", "MainConfigureUIpanel CostProps 3", "MainConfigureUIpanel CostProps 3",
            "MainConfigureUIpanel StartGame", "wait 5");

        Assert.Contains("MainConfigureUIpanel/levelname: 1.初出茅庐", output);
        Assert.Contains("MainConfigureUIpanel/carname: 科迈罗", output);
        Assert.Contains("MainConfigureUIpanel/prop1: 3", output);
        Assert.Contains("MainConfigureUIpanel/rebornSpeed: fhjs2", output);
        Assert.Contains("MessageBox/content: 您这局游戏已经购买过该道具,不能重复购买.", output);
        Assert.Contains("[scene] MainGame", output);
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(3, player.magnet);
        Assert.Equal(15, player.diamond);
        Assert.Equal(1500, player.money);
        Assert.Equal(30 - LocalDataService.GetStMapInfoById(2).vitnum, player.sp);
    }

    // Short of diamonds, coins or stamina, the level setup opens the matching pack and stays.
    [Fact]
    public void LevelSetupOpensAPackWhenShort()
    {
        Chosen(400, 4, 2);
        string output = TestGame.Run("Openning EnterScene", "MainMenuUIPanel StartGame", "MainMapUIPanel OpenMainConfigureUI",
            "MainConfigureUIpanel CostProps 0", "MainConfigureUIpanel CostProps 4", "MainConfigureUIpanel StartGame");

        Assert.NotNull(GameObject.Find("gift2"));
        Assert.NotNull(GameObject.Find("gift3"));
        Assert.NotNull(GameObject.Find("gift1"));
        Assert.DoesNotContain("[scene] Loading", output);
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(2, player.nos);
        Assert.False(player.energybonus);
        Assert.Equal(2, player.sp);
    }
}
