using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    // A first start in CMCC mode up to the main menu; the welcome pack (8) opens there.
    static readonly string[] ToMenu = { "SDK SMSCard CMCC", "Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 2",
        "SelectRoleUIPanel RandomTeamName", "SelectRoleUIPanel ConfirmRoleMan", "wait 3" };

    // The engine's reset leaves the phone answering unpaid; only paid runs make it answer paid. The
    // day's sign-in is done, so closing the welcome pack opens nothing more.
    static string Play(bool paid, params string[] lines)
    {
        TestGame.Start();
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        player.currentDay = DateTime.Now.Day;
        LocalDataService.UpdatePlayerInfo(player);
        SDKConenction.isOpen = SDKConenction.onceOpen = false;
        AndroidJavaObject.PayAnswersPaid = paid;
        try
        {
            return TestGame.Run(ToMenu.Concat(lines).ToArray());
        }
        finally
        {
            AndroidJavaObject.PayAnswersPaid = false;
        }
    }

    static Achievement Achievement(int id)
    {
        return LocalDataService.GetAllAchievements()[id - 1];
    }

    // The shop sends Pay with the code of the SMS mode; the phone answers unpaid and nothing is credited.
    [Fact]
    public void AShopItemIsPaidByThePhoneAndAnUnpaidAnswerCreditsNothing()
    {
        string output = Play(false, "PurchaseBox Close", "MainMenuUIPanel OpenShopUI", "2DUI/ShopUI ChooseItem button2",
            "2DUI/ShopUI CostRMB shop_2");

        Assert.Contains("UI Root/2DUI/ShopUI/diamond: 20", output);
        Assert.Contains("phone: Pay 002", output);
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(20, player.diamond);
        Assert.Equal(0, Achievement(24).num);
        Assert.DoesNotContain("Exception: ", output);
    }

    // Paid: diamonds, money, props and stamina are credited and saved; stamina at 999 gives its message.
    [Fact]
    public void APaidAnswerCreditsTheItemAndSaves()
    {
        string output = Play(true, "PurchaseBox Close", "MainMenuUIPanel OpenShopUI", "2DUI/ShopUI CostRMB shop_1",
            "2DUI/ShopUI CostRMB shop_5", "2DUI/ShopUI CostRMB shop_9", "2DUI/ShopUI CostRMB shop_4", "2DUI/ShopUI CostRMB shop_4");
        System.IO.File.WriteAllText("/tmp/shop-out.txt", output);

        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(30, player.diamond);
        Assert.Equal(10000, player.money);
        Assert.Equal(12, player.nos);
        Assert.Equal(999, player.sp);
        Assert.Contains("UI Root/2DUI/ShopUI/vit: MAX", output);
        Assert.Contains("MessageBox/content: 您的体力已经达到MAX！", output);
        Assert.Equal(1, Achievement(24).num);
        Assert.Equal(21, Achievement(35).num);
        Assert.DoesNotContain("Exception: ", output);
    }

    // Paid cars: car 15 bought from the garage, pack 4 (car 5, props, coins), pack 5 (cars 15 and 16;
    // the one already owned turns into 50 diamonds).
    [Fact]
    public void PaidCarsAndCarPacksAddTheirCars()
    {
        string output = Play(true, "PurchaseBox Close", "MainMenuUIPanel JumpToCar15", "MainMenuUIPanel BuyCar", "MessageBox OnOk",
            "MainMenuUIPanel OpenGift4Box", "PurchaseBox Buy", "MessageBox OnOk", "MessageBox OnOk",
            "MainMenuUIPanel OpenGift5Box", "PurchaseBox Buy", "MessageBox OnOk", "MessageBox OnOk");
        System.IO.File.WriteAllText("/tmp/shop-out.txt", output);

        Assert.Contains("MessageBox/content: 恭喜你，获得混沌！", output);
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(15));
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(16));
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(5));
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.True(player.isBuyGift1 && player.isBuyGift2);
        Assert.Equal(3000, player.money);
        Assert.Equal(70, player.diamond);
        Assert.True(Achievement(22).iscomplete);
        Assert.Equal(4, Achievement(23).num);
        Assert.DoesNotContain("Exception: ", output);
    }

    // Packs 1 to 5 each show their gift and send Pay with their item's code; unpaid, nothing changes.
    [Fact]
    public void GiftPacksShowTheirGiftAndBuyThroughThePhone()
    {
        int[] packs = { 1, 2, 3, 4, 5 };
        string output = Play(false, new[] { "PurchaseBox Close" }
            .Concat(packs.SelectMany(n => new[] { "MainMenuUIPanel OpenGift" + n + "Box", "PurchaseBox Buy", "PurchaseBox Close" }))
            .Concat(packs.Select(n => "MainMenuUIPanel OpenGift" + n + "Box")).ToArray());
        System.IO.File.WriteAllText("/tmp/shop-out.txt", output);

        Assert.Matches("phone: Pay 004\n(.*\n)*phone: Pay 003\n(.*\n)*phone: Pay 006\n(.*\n)*phone: Pay 011\n(.*\n)*phone: Pay 017", output);
        Assert.All(packs, n => Assert.NotNull(GameObject.Find("PurchaseBox/gift" + n)));
        Assert.Null(GameObject.Find("PurchaseBox/gift8"));
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(new[] { 2000, 20, 30 }, new[] { player.money, player.diamond, player.sp });
        Assert.DoesNotContain("Exception: ", output);
    }

    // The welcome pack (8) on the first menu resets car 1, adds coins, diamonds and props, and its
    // Close runs the menu's onClose (the day's sign-in is due).
    [Fact]
    public void TheWelcomePackResetsCarOneAndAddsItsGifts()
    {
        TestGame.Start();
        DyCarInfo car = LocalDataService.GetDyCarInfoById(1);
        car.speed += 100;
        LocalDataService.UpdateDyCar(car);
        string output = TestGame.Run(ToMenu.Concat(new[] { "PurchaseBox Buy" }).ToArray());
        System.IO.File.WriteAllText("/tmp/shop-out.txt", output);

        Assert.Equal(LocalDataService.GetStCarInfoById(1).speed, LocalDataService.GetDyCarInfoById(1).speed);
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(new[] { 7000, 120, 7, 7, 7 }, new[] { player.money, player.diamond, player.nos, player.magnet, player.fix });
        Assert.True(player.isFirstGame);
        Assert.Equal(DateTime.Now.Day, player.currentDay);
        Assert.DoesNotContain("Exception: ", output);
    }

    // The reader's messages go through SdkManager to SDKConenction: the reader state shows on the menu,
    // and the chip "66 66 66 00 " opens pack 7 for car 15, whose Buy grants it as the current car.
    [Fact]
    public void AToyCarChipOpensPackSevenAndGrantsItsCar()
    {
        string output = Play(false, "PurchaseBox Close", "SdkManager onReaderStateChange 2", "SdkManager onRecvData 66 66 66 00 ",
            "PurchaseBox Buy", "SdkManager onReaderStateChange 3");
        System.IO.File.WriteAllText("/tmp/shop-out.txt", output);

        Assert.Contains("MainMenuUIPanel/deviceinfo: 已连接", output);
        Assert.Contains("PurchaseBox/gift7label: 你获得了混沌!", output);
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(15));
        Assert.Equal(15, LocalDataService.GetPlayerInfo().carid);
        Assert.EndsWith("MainMenuUIPanel/deviceinfo: \n", output.Substring(output.LastIndexOf("UI Root")));
        Assert.DoesNotContain("Exception: ", output);
    }

    // A read while pack 7 is open waits: after the chip is lifted ("0"), the next read opens the box
    // only once the first is closed.
    [Fact]
    public void ASecondReadWaitsUntilTheBoxIsClosed()
    {
        string output = Play(false, "PurchaseBox Close", "SDKConenction DataCallBack 88 88 88 00 ", "SDKConenction InputCallBack 0",
            "SDKConenction DataCallBack 66 66 66 00 ", "PurchaseBox Close", "SDKConenction DataCallBack 66 66 66 00 ");
        System.IO.File.WriteAllText("/tmp/shop-out.txt", output);

        Assert.Matches("gift7label: 你获得了传奇!\n(.*\n)*.*gift7label: 你获得了混沌!", output);
        Assert.Null(LocalDataService.GetDyCarInfoByStId(16));
        Assert.DoesNotContain("Exception: ", output);
    }

    // A chip whose car is owned gives its message, and so does a chip with other data.
    [Fact]
    public void AnOwnedCarOrUnknownChipGivesItsMessage()
    {
        string output = Play(false, "PurchaseBox Close", "SDKConenction DataCallBack 66 66 66 00 ", "PurchaseBox Buy",
            "SDKConenction InputCallBack 0", "SDKConenction DataCallBack 66 66 66 00 ", "MessageBox OnOk",
            "SDKConenction InputCallBack 0", "SDKConenction DataCallBack 12 34 56 00 ");
        System.IO.File.WriteAllText("/tmp/shop-out.txt", output);

        Assert.Contains("MessageBox/content: 你已拥有该车辆!", output);
        Assert.Contains("MessageBox/content: 芯片数据错误!", output);
        Assert.Single(LocalDataService.GetAllDyCarInfo(), c => c.st_id == 15);
        Assert.DoesNotContain("Exception: ", output);
    }
}
